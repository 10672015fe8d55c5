<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Settings.Security.EditUserGroupRoles" %>
<p><asp:Localize ID="Localize4" runat="server" Text="Tick the parts of the back office the user group may work with." /></p>
<asp:XmlDataSource ID="XmlRoleSource" runat="server" EnableCaching="false" XPath="/Role/*" />
<asp:TreeView ID="RoleTreeView" runat="server" DataSourceID="XmlRoleSource" ShowCheckBoxes="All" ExpandDepth="1" OnTreeNodeDataBound="TreeNodeDataBound">
    <DataBindings><asp:TreeNodeBinding DataMember="Role" TextField="Name" ValueField="ID" TargetField="checked" /></DataBindings>
</asp:TreeView>
