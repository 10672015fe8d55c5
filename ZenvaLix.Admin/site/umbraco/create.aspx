<%@ Page Language="C#" Inherits="umbraco.cms.presentation.Create" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <form id="form1" runat="server">
        <asp:PlaceHolder ID="UI" runat="server" />
    </form>
</body>
</html>
