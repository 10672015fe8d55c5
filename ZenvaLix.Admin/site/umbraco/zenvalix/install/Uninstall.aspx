<%@ Page Language="C#" AutoEventWireup="true" Inherits="ZenvaLix.Web.UI.ZenvaLix.Install.Uninstall" %>
<!DOCTYPE html>
<html>
<head>
    <title>ZenvaLix</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>ZenvaLix</h1>
        <p>ZenvaLix is uninstalled: the host has undone its package actions.</p>
    </form>
</body>
</html>
