<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditPaymentMethodBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay runat="server" />
<asp:Panel ID="FixedPropertyPanel" runat="server">
<p><asp:Localize ID="Localize6" runat="server" Text="Payment method service" /> <asp:DropDownList ID="PaymentMethodServiceDropDownList" runat="server" DataSource="<%# View.PaymentMethodServices %>" /></p>
<p><asp:Localize ID="Localize7" runat="server" Text="Pipeline" /> <asp:DropDownList ID="PipelineDropDownList" runat="server" DataSource="<%# Pipelines %>" DataTextField="Text" DataValueField="Value" /></p>
<p><asp:Localize ID="Localize1" runat="server" Text="Image" /> <asp:PlaceHolder ID="ImagePicker" runat="server" /></p>
<p><asp:Localize ID="Localize2" runat="server" Text="Enabled" /> <asp:CheckBox ID="EnabledCheckBox" runat="server" Checked="<%# View.PaymentMethod.Enabled %>" /></p>
</asp:Panel>
<asp:Panel ID="PropertyPanel" runat="server" />
<asp:Panel ID="AuditPropertyPanel" runat="server">
<p><asp:Localize ID="Localize3" runat="server" Text="Modified on" /> <%# View.PaymentMethod.ModifiedOn %></p>
<p><asp:Localize ID="Localize4" runat="server" Text="Modified by" /> <%# SanitizeOutput(View.PaymentMethod.ModifiedBy) %></p>
</asp:Panel>
