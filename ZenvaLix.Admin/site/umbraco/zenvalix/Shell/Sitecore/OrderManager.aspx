<%@ Page Language="C#" MasterPageFile="../Masterpages/MasterPageShell.Master" Inherits="ZenvaLix.Web.Shell.Sitecore.OrderManager" %>
<asp:Content ContentPlaceHolderID="ContentPlacerHolder" runat="server"><iframe class="shell" src="/umbraco/zenvalix/Orders/OrdersStartPage.aspx"></iframe></asp:Content>
