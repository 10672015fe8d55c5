<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Definitions.EditProductDefinitionFieldBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay ID="ValidationSummary1" runat="server" />
<p><asp:Localize ID="Localize2" runat="server" Text="Data type" /> <asp:DropDownList ID="DataTypeDropDown" runat="server" DataSource="<%# View.DataTypes %>" DataTextField="TypeName" DataValueField="DataTypeId" OnDataBound="DataTypeDropDown_DataBound" /></p>
<p><asp:Localize ID="Localize3" runat="server" Text="Multilingual" /> <asp:CheckBox ID="MultilingualCheckBox" runat="server" Checked="<%# View.ProductDefinitionField.Multilingual %>" /></p>
<p><asp:Localize ID="Localize4" runat="server" Text="Display on web site" /> <asp:CheckBox ID="DisplayOnSiteCheckBox" runat="server" Checked="<%# View.ProductDefinitionField.DisplayOnSite %>" /></p>
<p><asp:Localize ID="Localize5" runat="server" Text="Variant property" /> <asp:CheckBox ID="VariantPropertyCheckBox" runat="server" Checked="<%# View.ProductDefinitionField.IsVariantProperty %>" /></p>
<p><asp:Localize ID="Localize6" runat="server" Text="Render in editor" /> <asp:CheckBox ID="RenderInEditorCheckBox" runat="server" Checked="<%# View.ProductDefinitionField.RenderInEditor %>" /></p>
<p><asp:Localize ID="Localize7" runat="server" Text="Index for faceted search" /> <asp:CheckBox ID="IndexForFacetedSearchCheckBox" runat="server" Checked="<%# View.ProductDefinitionField.Facet %>" />
<asp:CustomValidator ID="FacetedSearchLicenseValidator" runat="server" OnServerValidate="FacetedSearchLicenseValidator_Validate" ErrorMessage="The licence allows no faceted search." /></p>
