<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="PelbeRen.UI.Orders.AddAuditMessage" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize4" runat="server" Text="Add audit message" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <asp:PlaceHolder ID="ChangeStatusPlaceHolder" runat="server">
        <p><asp:Localize ID="Localize1" runat="server" Text="Order:" /> <%# TextSanitizer.SanitizeOutput(PurchaseOrder.OrderNumber) %></p>
        <p><asp:Localize ID="Localize2" runat="server" Text="The message is added to the order's audit trail." /></p>
        <p><asp:Localize ID="Localize3" runat="server" Text="Message" /> <asp:TextBox ID="txtMessage" runat="server" TextMode="MultiLine" /></p>
        <asp:Button ID="SaveButton" runat="server" Text="Add" OnClick="SaveButton_Clicked" />
    </asp:PlaceHolder>
</asp:Content>
