<%@ Page Language="C#" MasterPageFile="../Masterpages/MasterPageShell.Master" Inherits="ZenvaLix.Web.Shell.Umbraco.SettingsManager" %>
<asp:Content ContentPlaceHolderID="ContentPlacerHolder" runat="server"><iframe class="shell" src="/umbraco/zenvalix/Settings/SettingsStartPage.aspx"></iframe></asp:Content>
