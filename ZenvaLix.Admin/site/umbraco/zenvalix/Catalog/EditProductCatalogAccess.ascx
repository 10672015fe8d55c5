<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductCatalogAccess" %>
<p><asp:CheckBox ID="RestrictCatalogAccessCheckBox" runat="server" Text="Restrict access to the member groups below" Checked="<%# View.Catalog.LimitedAccess %>" AutoPostBack="true" OnCheckedChanged="RestrictAccess_Changed" /></p>
<asp:CheckBoxList ID="AllowedGroupsCheckBoxList" runat="server" DataSource="<%# View.MemberGroups %>" DataTextField="Name" DataValueField="MemberGroupId" OnDataBound="MemberList_DataBound" Enabled="<%# View.Catalog.LimitedAccess %>" />
