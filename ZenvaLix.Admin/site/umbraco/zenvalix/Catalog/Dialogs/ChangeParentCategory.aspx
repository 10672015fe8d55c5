<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs.ChangeParentCategory" %>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <p><asp:Localize ID="Localize1" runat="server" Text="Move the category to" /></p>
    <asp:TreeView ID="CategorySelector" runat="server" OnSelectedNodeChanged="SelectorTreeView_OnSelectedNodeChanged" />
    <asp:Localize ID="Localize2" runat="server" /><asp:Localize ID="Localize3" runat="server" />
    <asp:Button ID="SaveButton" runat="server" Text="Move" OnClick="SaveButton_Clicked" />
</asp:Content>
