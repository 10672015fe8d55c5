/*
 * Checks that a shop made by Shop.Create can be read back in a later request with its catalog,
 * category, product and price, and that PriceCalculation adds the price group's VAT to a product's
 * list price.
 */
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using Xunit;

namespace ZenvaLix.Tests
{
    [Collection("database")]
    public class CatalogTests
    {
        [Fact]
        public void A_saved_catalog_category_and_product_with_a_price_load_back_in_a_new_session()
        {
            new Request("/");
            var shop = Shop.Create("Catalog");

            // A second Request before the lookups, so they run in a request of their own, the new
            // session the method name refers to.
            new Request("/");
            var catalog = ProductCatalog.SingleOrDefault(x => x.Name == "Catalog");
            Assert.Equal("Catalog", catalog.ProductCatalogGroup.Name);
            var category = Category.SingleOrDefault(x => x.ProductCatalog == catalog);
            Assert.Equal("Catalog category", category.Name);
            var product = Product.SingleOrDefault(x => x.Sku == "Catalog-1");
            Assert.Contains(category, product.GetCategories());
            Assert.Equal(100m, product.ProductPrices.Single().Price.Amount);
            // The pricing service, resolved from the container, must agree with the stored
            // ProductPrice of 100 for the catalog's price group.
            Assert.Equal(100m, ObjectFactory.Instance.Resolve<IPricingService>().GetProductPrice(product, catalog.PriceGroup).Value);
        }

        [Fact]
        public void The_price_calculation_adds_the_price_group_s_VAT_to_the_list_price()
        {
            new Request("/");
            var shop = Shop.Create("Prices", price: 80m, vatRate: 0.25m);

            var prices = new ZenvaLix.Api.PriceCalculation(shop.Product, shop.Catalog);

            // 80 excluding tax at a 0.25 rate gives tax 80 × 0.25 = 20, so 100 including tax; with
            // a zero discount, your price equals the list price including tax.
            Assert.Equal(80m, prices.ListPrice.AmountExclTax.Value);
            Assert.Equal(100m, prices.ListPrice.AmountInclTax.Value);
            Assert.Equal(0m, prices.Discount.AmountExclTax.Value);
            Assert.Equal(100m, prices.YourPrice.AmountInclTax.Value);
            Assert.Equal(20m, prices.YourTax.Value);
        }
    }
}
