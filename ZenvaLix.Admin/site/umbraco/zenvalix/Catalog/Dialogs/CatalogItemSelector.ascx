<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.Dialogs.CatalogItemSelector" %>
<asp:PlaceHolder ID="SelectedItemsLabelPlaceHolder" runat="server" />
<asp:TreeView ID="SelectorTreeView" runat="server" OnSelectedNodeChanged="SelectorTreeView_OnSelectedNodeChanged" />
<asp:ListBox ID="CatalogItemsListBox" runat="server" SelectionMode="Multiple" />
<asp:Button ID="AddRelationsButton" runat="server" Text="Add" OnClick="AddRelationsButton_Click" />
<asp:Button ID="RemoveRelationsButton" runat="server" Text="Remove" OnClick="RemoveRelationsButton_Click" />
<asp:ListBox ID="SelectedCatalogItemListBox" runat="server" SelectionMode="Multiple" />
