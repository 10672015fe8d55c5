<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.SearchProducts" %>
<p>SKU <asp:TextBox ID="ProductSkuNumber" runat="server" /> Variant SKU <asp:TextBox ID="ProductVariantSkuNumber" runat="server" /></p>
<p>Name <asp:TextBox ID="ProductName" runat="server" /> Description <asp:TextBox ID="ProductDescription" runat="server" /></p>
<p>Product definition <asp:DropDownList ID="ProductDefinitions" runat="server" DataTextField="Name" DataValueField="ProductDefinitionId" />
   Store <asp:DropDownList ID="ProductCatalogGroups" runat="server" DataTextField="Name" DataValueField="ProductCatalogGroupId" />
   Catalog <asp:DropDownList ID="ProductCatalogs" runat="server" DataTextField="Name" DataValueField="ProductCatalogId" /></p>
<asp:Button ID="SearchButton" runat="server" Text="Search" OnClick="SearchButton_Clicked" />
<asp:Panel ID="SearchResults" runat="server">
    <asp:Repeater ID="ProductRepeater" runat="server">
        <HeaderTemplate><table class="searchResults"><tr><th>SKU</th><th>Name</th><th>Display name</th><th>Category</th><th>Definition</th><th>Price</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><a href="<%# GetProductLink(Container.DataItem) %>"><%# GetSkuAndVariantNumber(Container.DataItem) %></a></td><td><%# GetName(Container.DataItem) %></td><td><%# GetDisplayName(Container.DataItem) %></td><td><%# GetCategory(Container.DataItem) %></td><td><a href="<%# GetProductDefinitionLink(Container.DataItem) %>"><%# GetProductDefinitionName(Container.DataItem) %></a></td><td><%# GetPrice(Container.DataItem) %> <%# GetCurrency(Container.DataItem) %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:Panel>
