<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditCountryBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay runat="server" />
<p>Culture code <asp:TextBox ID="CultureCodeTextBox" runat="server" Text="<%# SanitizeOutput(View.Country.Culture) %>" />
<asp:CustomValidator ID="CultureCodeExistsCustomValidator" runat="server" ControlToValidate="CultureCodeTextBox" OnServerValidate="CultureCode_ServerValidate" ErrorMessage="The culture code is not a known culture." /></p>
<p>Local name <asp:Label ID="LocalCountryNameLabel" runat="server" Text="<%# GetLocalCountryName() %>" /></p>
