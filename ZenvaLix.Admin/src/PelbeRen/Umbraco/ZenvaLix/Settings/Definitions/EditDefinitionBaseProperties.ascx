<%@ Control Language="c#" Inherits="PelbeRen.Umbraco.ZenvaLix.Settings.Definitions.EditDefinitionBaseProperties"
    CodeBehind="EditDefinitionBaseProperties.ascx.cs" %>
<%@ Register TagPrefix="asp" Namespace="System.Web.UI" Assembly="System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" %>
<%@ Import Namespace="PelbeRen.UI.Umbraco.ZenvaLix.Helpers" %>
<%@ Register Src="~/ZenvaLix/Controls/ValidationSummaryDisplay.ascx" TagName="ValidationSummaryDisplay"
    TagPrefix="uc1" %>
<%@ Register TagPrefix="ZenvaLix" TagName="PropertyList" Src="~/ZenvaLix/Controls/PropertyList.ascx" %>


<uc1:ValidationSummaryDisplay ID="ValidationSummary1" runat="server" />
<ZenvaLix:PropertyList ID="List" ItemId="<%# View.DefinitionId %>" TranslationDictionary="<%# new TranslationDictionary(View.DefinitionId) %>"
    runat="server" />
<asp:CustomValidator ID="UniqueNameCustomServerValidator" runat="server" Display="Dynamic"
    OnServerValidate="NameValidator_ServerValidate" ErrorMessage="<%$ Resources:Translation, DefinitionPageValidators_NameMustBeUnique %>" />
<asp:Panel runat="server" ID="UpdateTreeScriptPanel">
    <asp:Literal runat="server" ID="TreeNameLiteral"/>
</asp:Panel>
