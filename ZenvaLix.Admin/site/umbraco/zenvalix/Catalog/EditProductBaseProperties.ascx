<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../Controls/ValidationSummaryDisplay.ascx" %>
<%@ Register TagPrefix="zl" TagName="AuditInformation" Src="../Controls/AuditInformation.ascx" %>
<zl:ValidationSummaryDisplay ID="ValidationSummary1" runat="server" />
<p><asp:Localize ID="Localize1" runat="server" Text="SKU" /> <asp:TextBox ID="SkuTextBox" runat="server" MaxLength="30" Text="<%# View.Product.Sku %>" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="SkuTextBox" ErrorMessage="The SKU is required." Display="None" />
    <asp:CustomValidator ID="UniqueSkuValildator" runat="server" ControlToValidate="SkuTextBox" OnServerValidate="UniqueSkuValidator_ServerValidate" ErrorMessage="Another product has this SKU." Display="None" /></p>
<p><asp:Localize ID="ProductDefinitionChangeLabel" runat="server" Text="Product definition" /> <asp:DropDownList ID="ProductDefinitionDropDown" runat="server" DataSource="<%# View.ProductDefinitions %>" DataTextField="Name" DataValueField="ProductDefinitionId" /></p>
<p><asp:CheckBox ID="DisplayOnWebSiteCheckBox" runat="server" /> <asp:Localize ID="Localize7" runat="server" Text="Display on web site" /></p>
<p><asp:CheckBox ID="AllowOrderingCheckBox" runat="server" /> <asp:Localize ID="Localize8" runat="server" Text="Allow ordering" /></p>
<asp:Panel ID="CustomProperties" runat="server"><h3><asp:Localize ID="Localize3" runat="server" Text="Properties" /></h3><asp:Panel ID="PropertyPanel" runat="server" /></asp:Panel>
<asp:Localize ID="Localize2" runat="server" />
<zl:AuditInformation ID="ValidationSummary2" runat="server" Entity="<%# View.Product %>" />
