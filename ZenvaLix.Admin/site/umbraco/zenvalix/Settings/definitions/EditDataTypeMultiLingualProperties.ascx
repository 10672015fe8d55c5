<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Settings.Definitions.EditDataTypeMultiLingualProperties" %>
<asp:Panel ID="PropertyPanel" runat="server" />
