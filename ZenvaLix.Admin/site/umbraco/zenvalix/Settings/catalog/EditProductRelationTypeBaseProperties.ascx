<%@ Control Language="C#" Inherits="PelbeRen.UI.Settings.Catalog.EditProductRelationTypeBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay ID="ValidationSummary1" runat="server" />
<p><asp:Localize ID="Localize2" runat="server" Text="Description" /> <asp:TextBox ID="DescriptionTextBox" runat="server" TextMode="MultiLine" Text="<%# SanitizeOutput(View.ProductRelationType.Description) %>" />
<asp:CustomValidator ID="LicenseValidator" runat="server" OnServerValidate="LicenseCheckValidator_ServerValidate" Display="None" /></p>
<p><asp:Localize ID="Localize3" runat="server" Text="Id" /> <asp:Label ID="Label1" runat="server" Text="<%# View.ProductRelationType.ProductRelationTypeId %>" /></p>
<p><asp:Localize ID="Localize4" runat="server" Text="The relation type is shown on the products it relates." /></p>
