<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Definitions.EditDefinitionFieldBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay ID="ValidationSummary1" runat="server" />
<p><asp:Localize ID="Localize2" runat="server" Text="Data type" /> <asp:DropDownList ID="DataTypeDropDown" runat="server" DataSource="<%# View.DataTypes %>" DataTextField="TypeName" DataValueField="DataTypeId" OnDataBound="DataTypeDropDown_DataBound" /></p>
<asp:Panel ID="PropertyPanel" runat="server" />
