<%@ Page Language="C#" MasterPageFile="../Masterpages/MasterPageShell.Master" Inherits="ZenvaLix.Web.Shell.Sitecore.CatalogManager" %>
<asp:Content ContentPlaceHolderID="ContentPlacerHolder" runat="server"><iframe class="shell" src="/umbraco/zenvalix/Catalog/StoresStartPage.aspx"></iframe></asp:Content>
