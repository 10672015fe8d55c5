<%@ Page Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.Reporting.DataPopulate" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="txtCount" runat="server" />
        <asp:Button ID="btnPopulate" runat="server" Text="Populate" OnClick="btnPopulate_Click" />
    </form>
</body>
</html>
