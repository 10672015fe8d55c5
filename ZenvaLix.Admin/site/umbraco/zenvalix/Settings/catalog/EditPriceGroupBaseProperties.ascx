<%@ Control Language="C#" Inherits="PelbeRen.UI.Settings.Catalog.EditPriceGroupBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<%@ Register TagPrefix="zl" Namespace="ZenvaLix.Presentation.Web.Controls" Assembly="ZenvaLix.Presentation" %>
<zl:ValidationSummaryDisplay ID="ValidationSummary1" runat="server" />
<p>Description <asp:TextBox ID="DescriptionTextBox" runat="server" TextMode="MultiLine" Text="<%# SanitizeOutput(View.PriceGroup.Description) %>" /></p>
<p>Currency <zl:SafeDropDownList ID="CurrencyDropDownList" runat="server" DataSource="<%# View.Currencies %>" DataTextField="ISOCode" DataValueField="CurrencyId" />
<asp:CustomValidator ID="LicenseValidator" runat="server" OnServerValidate="LicenseValidator_ServerValidate" Display="None" /></p>
<p>VAT rate (%) <asp:TextBox ID="VatRateTextBox" runat="server" Text="<%# View.PriceGroup.VATRate * 100 %>" /></p>
