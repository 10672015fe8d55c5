<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs.ExportCategoryProducts" %>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">

</asp:Content>
