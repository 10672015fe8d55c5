<%@ Page Language="C#" AutoEventWireup="true" Inherits="ZenvaLix.Web.UI.ZenvaLix.Install.InstallPage" %>
<!DOCTYPE html>
<html>
<head>
    <title>ZenvaLix</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>ZenvaLix</h1>
        <p>ZenvaLix is installed. Its installation steps run on this request of a signed-in back-office user, each one
            written to the host's log.</p>
    </form>
</body>
</html>
