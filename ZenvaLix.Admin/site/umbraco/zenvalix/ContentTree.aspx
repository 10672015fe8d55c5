<%@ Page Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.ContentTree" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>ZenvaLix</title></head>
<body>
    <form id="form1" runat="server">
        <asp:PlaceHolder ID="TreePlaceholder" runat="server" />
    </form>
</body>
</html>
