<%@ Page Language="C#" AutoEventWireup="true" Inherits="zenvaLix_Store.install.InstallPage" %>
<%@ Register TagPrefix="zenvaLix" TagName="Install" Src="install.ascx" %>
<!DOCTYPE html>
<html>
<head>
    <title>zenvaLix Store</title>
</head>
<body>
    <form id="form1" runat="server">
        <zenvaLix:Install runat="server" />
    </form>
</body>
</html>
