<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Marketing.EditCampaignOverview" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../Controls/ValidationSummaryDisplay.ascx" %>
<%@ Register TagPrefix="zp" Namespace="ZenvaLix.Presentation.UI" Assembly="ZenvaLix.Presentation" %>
<zl:ValidationSummaryDisplay ID="ValidationSummary1" runat="server" />
<div class="propertyPane">
    <p><label>Starts on</label> <zp:DateTimePicker ID="StartsOnDatePicker" runat="server" Text='<%# FormatDate(View.Campaign.StartsOn) %>' /></p>
    <p><label>Ends on</label> <zp:DateTimePicker ID="EndsOnDatePicker" runat="server" Text='<%# FormatDate(View.Campaign.EndsOn) %>' /></p>
    <p><label>Store</label> <asp:DropDownList ID="ProductCatalogGroupsDropDownList" runat="server" DataTextField="Name" DataValueField="ProductCatalogGroupId" /></p>
    <p><label>Enabled</label> <asp:CheckBox ID="EnabledCheckBox" runat="server" Checked='<%# View.Campaign.Enabled %>' /></p>
    <asp:CustomValidator ID="LicenseValidator" runat="server" Display="None" OnServerValidate="LicenseValidator_ServerValidate" ErrorMessage="Your licence does not allow more enabled campaigns." />
</div>
