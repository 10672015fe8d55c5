<%@ Control Language="C#" Inherits="PelbeRen.UI.Settings.Catalog.CreatePriceGroup" %>
<p>Name <asp:TextBox ID="NameTextBox" runat="server" />
<asp:RequiredFieldValidator runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter a name." />
<asp:CustomValidator runat="server" ControlToValidate="NameTextBox" OnServerValidate="NameValidator_ServerValidate" ErrorMessage="A price group with this name exists." /></p>
<p>Currency <asp:DropDownList ID="CurrencyDropDownList" runat="server" DataTextField="ISOCode" DataValueField="CurrencyId" /></p>
<asp:CustomValidator ID="PriceGroupCountLicenseValidator" runat="server" OnServerValidate="LicenseCheckValidator_ServerValidate" ErrorMessage="The licence allows no more price groups." />
<asp:CustomValidator ID="DifferentialPricingLicenseValidator" runat="server" OnServerValidate="DifferentialPricingLicenseValidator_ServerValidate" ErrorMessage="The licence allows no price groups in another currency." />
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
