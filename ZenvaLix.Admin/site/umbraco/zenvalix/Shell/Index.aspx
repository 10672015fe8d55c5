<%@ Page Language="C#" MasterPageFile="Masterpages/MasterPageShell.Master" Inherits="ZenvaLix.Web.Shell.Index" %>
<asp:Content ContentPlaceHolderID="ContentPlacerHolder" runat="server"><iframe class="shell" src="/umbraco/zenvalix/LandingPages/StartPage.aspx"></iframe></asp:Content>
