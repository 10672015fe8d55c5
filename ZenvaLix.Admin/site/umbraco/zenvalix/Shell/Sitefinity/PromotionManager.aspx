<%@ Page Language="C#" MasterPageFile="../Masterpages/MasterPageShell.Master" Inherits="ZenvaLix.Web.Shell.Sitefinity.PromotionManager" %>
<asp:Content ContentPlaceHolderID="ContentPlacerHolder" runat="server"><iframe class="shell" src="/umbraco/zenvalix/Marketing/MarketingStartPage.aspx"></iframe></asp:Content>
