<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Settings.Search.IndexFromScratch" %>
<p>Rebuild the search index from the catalog.</p>
<asp:Button ID="BeginIndexFromScratch" runat="server" Text="Rebuild index" OnClick="BeginIndexFromScratch_OnClick" />
<asp:Label ID="IndexerStartedLabel" runat="server" Visible="false" />
