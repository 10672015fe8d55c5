<%@ Page Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Resources.Sitecore8.zenvaLix" %>
<%@ Register TagPrefix="zl" Namespace="ZenvaLix.Web.Shell.Web.Controls" Assembly="ZenvaLix.Web.Shell" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>ZenvaLix</title>
    <zl:ClientDependencyShell ID="ClientDependency" runat="server" />
    <asp:PlaceHolder ID="JavaScriptPlaceHolder" runat="server" />
    <asp:PlaceHolder ID="CssPlaceHolder" runat="server" />
</head>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>
