<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductCatalogGroup1" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../Controls/ValidationSummaryDisplay.ascx" %>
<%@ Register TagPrefix="zl" TagName="AuditInformation" Src="../Controls/AuditInformation.ascx" %>
<zl:ValidationSummaryDisplay ID="Audit" runat="server" />
<p>Description <asp:TextBox ID="DescriptionTextBox" runat="server" TextMode="MultiLine" Text="<%# View.ProductCatalogGroup.Description %>" /></p>
<p>Definition <asp:DropDownList ID="DefinitionDropDown" runat="server" DataSource="<%# Definitions %>" DataTextField="Name" DataValueField="DefinitionId" /></p>
<p>Domain <asp:DropDownList ID="DomainDropDown" runat="server" DataSource="<%# Domains %>" DataTextField="DomainName" DataValueField="DomainId" /></p>
<p>Currency <asp:DropDownList ID="CurrencyDropDownList" runat="server" DataSource="<%# View.Currencies %>" DataTextField="ISOCode" DataValueField="CurrencyId" /></p>
<p>E-mail profile <asp:DropDownList ID="EmailProfileDropDownList" runat="server" DataSource="<%# View.EmailProfiles %>" DataTextField="Name" DataValueField="EmailProfileId" /></p>
<p>Order numbers <asp:DropDownList ID="OrderNumberDropDown" runat="server" DataSource="<%# OrderNumberSeries %>" DataTextField="OrderNumberName" DataValueField="OrderNumberId" AppendDataBoundItems="true"><asp:ListItem Text="" Value="" /></asp:DropDownList></p>
<p><asp:CheckBox ID="ProductReviewsRequireApproval" runat="server" Text="Product reviews require approval" Checked="<%# View.ProductCatalogGroup.ProductReviewsRequireApproval %>" /></p>
<p><asp:CheckBox ID="CreateCustomersAsMembers" runat="server" Text="Create customers as members" Checked="<%# View.ProductCatalogGroup.CreateCustomersAsMembers %>" /></p>
<p>Member group <asp:DropDownList ID="MemberGroupDropDown" runat="server" DataSource="<%# MemberGroups %>" DataTextField="Name" DataValueField="MemberGroupId" /></p>
<p>Member type <asp:DropDownList ID="MemberTypeDropDown" runat="server" DataSource="<%# MemberTypes %>" DataTextField="Name" DataValueField="MemberTypeId" /></p>
<asp:CustomValidator ID="LicenseValidator" runat="server" OnServerValidate="LicenseCheckValidator_ServerValidate" ErrorMessage="<%$ Resources:Admin, LicenseMessage %>" Display="None" />
<asp:Panel ID="DefinitionPropertiesPanel" runat="server" />
<zl:AuditInformation ID="ValidationSummary2" runat="server" Entity="<%# View.ProductCatalogGroup %>" />
