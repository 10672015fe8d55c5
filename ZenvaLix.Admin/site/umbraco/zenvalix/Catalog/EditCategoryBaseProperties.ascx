<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditCategoryBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../Controls/ValidationSummaryDisplay.ascx" %>
<%@ Register TagPrefix="zl" TagName="AuditInformation" Src="../Controls/AuditInformation.ascx" %>
<zl:ValidationSummaryDisplay runat="server" />
<p>Definition <asp:DropDownList ID="CategoryDefinitionDropDown" runat="server" DataSource="<%# View.CategoryDefinitions %>" DataTextField="Name" DataValueField="DefinitionId" /></p>
<p><asp:CheckBox ID="DisplayOnWebSiteCheckBox" runat="server" Text="Display on web site" Checked="<%# View.Category.DisplayOnSite %>" /></p>
<asp:Panel ID="PropertyPanel" runat="server" />
<zl:AuditInformation ID="ValidationSummary2" runat="server" Entity="<%# View.Category %>" />
