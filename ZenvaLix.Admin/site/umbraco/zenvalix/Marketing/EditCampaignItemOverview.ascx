<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.EditCampaignItemOverview" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay ID="ValidationSummary1" runat="server" />
<asp:HiddenField ID="CampaignItemId" runat="server" Value='<%# View.CampaignItem.CampaignItemId %>' />
<div class="propertyPane">
    <p><label>Definition</label> <asp:DropDownList ID="CampaignItemDefinitionDropDown" runat="server" /></p>
    <p><label>Enabled</label> <asp:CheckBox ID="EnabledCheckBox" runat="server" Checked='<%# View.CampaignItem.Enabled %>' /></p>
    <p><label>Allow the next campaign items</label> <asp:CheckBox ID="AllowNextCampaignItemsCheckBox" runat="server" Checked='<%# View.CampaignItem.AllowNextCampaignItems %>' /></p>
</div>
<fieldset class="advertise">
    <legend>Advertise when</legend>
    <asp:DropDownList ID="AdvertiseTargetEvaluationRuleDropDown" runat="server" />
    <asp:PlaceHolder ID="NewDisplayTargetPlaceHolder" runat="server" />
    <asp:DropDownList ID="displayTargetDropDown" runat="server" />
    <asp:Button ID="addDisplayTargetButton" runat="server" Text="Add" CausesValidation="false" OnClick="AddDisplayButton_Click" />
</fieldset>
<fieldset class="act">
    <legend>Apply awards when</legend>
    <asp:DropDownList ID="ActTargetEvaluationRuleDropDown" runat="server" />
    <asp:PlaceHolder ID="NewApplyTargetPlaceHolder" runat="server" />
    <asp:DropDownList ID="applyTargetDropDown" runat="server" />
    <asp:Button ID="addApplyTargetButton" runat="server" Text="Add" CausesValidation="false" OnClick="AddApplyButton_Click" />
</fieldset>
<fieldset class="awards">
    <legend>Awards</legend>
    <asp:PlaceHolder ID="NewAwardPlaceHolder" runat="server" />
    <asp:DropDownList ID="awardDropDown" runat="server" />
    <asp:Button ID="addAwardButton" runat="server" Text="Add" CausesValidation="false" OnClick="AddAwardButton_Click" />
</fieldset>
