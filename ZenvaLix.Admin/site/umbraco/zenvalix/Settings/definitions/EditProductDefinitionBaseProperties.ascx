<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Definitions.EditProductDefinitionBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay ID="ValidationSummary1" runat="server" />
<p><asp:CheckBox ID="ProductFamilyCheckBox" runat="server" Text="Product family" Checked="<%# View.ProductDefinition.IsProductFamily() %>" Enabled="false" /></p>
<p>Description <asp:TextBox ID="DescriptionTextBox" runat="server" TextMode="MultiLine" Text="<%# SanitizeOutput(View.ProductDefinition.Description) %>" /></p>
<p>Inherits from <asp:CheckBoxList ID="ParentDefinitionCheckboxList" runat="server" />
<asp:CustomValidator ID="InheritanceServerValidator" runat="server" OnServerValidate="Inheritance_ServerValidator" /></p>
<asp:Panel ID="DefinitionPropertiesPanel" runat="server" />
