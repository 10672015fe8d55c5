<%@ Page Language="C#" AutoEventWireup="true" Inherits="ZenvaLix.Web.UI.ZenvaLix.Install.InstallPage" %>
<%@ Register TagPrefix="zenvaLix" TagName="PostInstaller" Src="PostInstaller.ascx" %>
<!DOCTYPE html>
<html>
<head>
    <title>ZenvaLix</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>ZenvaLix</h1>
        <zenvaLix:PostInstaller ID="installer" runat="server" />
    </form>
</body>
</html>
