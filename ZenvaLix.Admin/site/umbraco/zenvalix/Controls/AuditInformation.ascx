<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Controls.AuditInformation" %>
<div class="auditInformation">
    <h3><asp:Localize ID="Localize1" runat="server" meta:resourcekey="Localize1" /></h3>
    <p><asp:Localize ID="Localize4" runat="server" meta:resourcekey="Localize4" />
        <asp:Label ID="CreateDateLabel" runat="server" Text="<%# Entity == null ? string.Empty : SanitizeOutput(Entity.CreatedOn.ToString()) %>" /></p>
    <p><asp:Localize ID="Localize2" runat="server" meta:resourcekey="Localize2" />
        <asp:Label ID="Label1" runat="server" Text="<%# Entity == null ? string.Empty : SanitizeOutput(Entity.CreatedBy) %>" /></p>
    <p><asp:Localize ID="Localize5" runat="server" meta:resourcekey="Localize5" />
        <asp:Label ID="LastModifiedLabel" runat="server" Text="<%# Entity == null ? string.Empty : SanitizeOutput(GetModifiedOn()) %>" /></p>
    <p><asp:Localize ID="Localize3" runat="server" meta:resourcekey="Localize3" />
        <asp:Label ID="Label2" runat="server" Text="<%# Entity == null ? string.Empty : SanitizeOutput(GetModifiedBy()) %>" /></p>
</div>
