<%@ Control Language="C#" Inherits="PelbeRen.Umbraco.ZenvaLix.Settings.Definitions.EditDataTypeBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay runat="server" />
<p>Name <asp:TextBox ID="NameTextBox" runat="server" Text="<%# View.DataType.TypeName %>" />
<asp:CustomValidator runat="server" ControlToValidate="NameTextBox" OnServerValidate="NameValidator_ServerValidate" ErrorMessage="A data type with this name exists." /></p>
<p>Editor <asp:DropDownList ID="DefinitionDropDown" runat="server" DataSource="<%# View.Definitions %>" DataTextField="Name" DataValueField="Name" /></p>
<p><asp:CheckBox ID="NullableCheckBox" runat="server" Text="Nullable" Checked="<%# View.DataType.Nullable %>" /></p>
<p>Validation expression <asp:TextBox ID="ValidationExpressionTextBox" runat="server" Text="<%# View.DataType.ValidationExpression %>" /></p>
