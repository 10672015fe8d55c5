<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Catalog.CreateCategoryOrProductPage" %>
<%@ Register TagPrefix="zl" TagName="CreateCategoryOrProduct" Src="CreateCategoryOrProduct.ascx" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize1" runat="server" Text="Create" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server"><zl:CreateCategoryOrProduct runat="server" /></asp:Content>
