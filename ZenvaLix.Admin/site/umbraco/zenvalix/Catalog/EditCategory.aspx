<%@ Page Language="C#" MasterPageFile="../MasterPages/ZenvaLixAdmin.master" Inherits="ZenvaLix.Web.UI.Catalog.EditCategory" %>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server"><asp:PlaceHolder ID="PL" runat="server" /></asp:Content>
