<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductCatalogBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../Controls/ValidationSummaryDisplay.ascx" %>
<%@ Register TagPrefix="zl" TagName="AuditInformation" Src="../Controls/AuditInformation.ascx" %>
<zl:ValidationSummaryDisplay runat="server" />
<p><asp:Localize ID="Localize1" runat="server" Text="Definition" /> <asp:DropDownList ID="DefinitionDropDown" runat="server" DataSource="<%# Definitions %>" DataTextField="Name" DataValueField="DefinitionId" /></p>
<p><asp:Localize ID="Localize2" runat="server" Text="Price group" /> <asp:DropDownList ID="PriceGroupDropDown" runat="server" DataSource="<%# View.PriceGroups %>" DataTextField="Name" DataValueField="PriceGroupId" OnDataBound="PriceGroup_DataBound" /></p>
<asp:CustomValidator ID="LicenseValidator" runat="server" OnServerValidate="LicenseCheckValidator_ServerValidate" Display="None" />
<p><asp:CheckBox ID="ShowPriceInclVatCheckBox" runat="server" Checked="<%# View.Catalog.ShowPricesIncludingVAT %>" /> <asp:Localize ID="Localize3" runat="server" Text="Show prices including VAT" /></p>
<p><asp:Localize ID="Localize4" runat="server" Text="Allowed price groups" /> <asp:CheckBoxList ID="AllowedPriceGroupsCheckBoxList" runat="server" DataSource="<%# View.PriceGroups %>" DataTextField="Name" DataValueField="PriceGroupId" OnDataBound="AllowedPriceGroupsCheckBoxList_DataBound" /></p>
<asp:Panel ID="DefinitionPropertiesPanel" runat="server" />
<zl:AuditInformation ID="ValidationSummary2" runat="server" Entity="<%# View.Catalog %>" />
