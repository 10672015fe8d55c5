/*
 * Drives the storefront's transaction library against the database. Each test makes a shop,
 * sometimes adds a running campaign for its store, and adds products to the basket in a request
 * that names the shop's catalog. It then checks what the Basket pipeline writes: prices, VAT,
 * discounts and totals, which lines are merged or kept apart, and which adds are refused. NewShop
 * and Library are shared with other test classes. Library must be called after the shop exists,
 * because it names the shop's catalog in the request and makes the shop's store the current
 * catalog group.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Runtime;
using ZenvaLix.Transactions;
using Xunit;

namespace ZenvaLix.Tests
{
    [Collection("database")]
    public class BasketTests
    {
        internal static Shop NewShop(string name, decimal price = 80m)
        {
            new Request("/");
            return Shop.Create(name, price);
        }

        /// <summary>The storefront's transaction library in a request of the shop's store and catalog.</summary>
        internal static TransactionLibraryInternal Library(Shop shop)
        {
            // The request names the catalog only by name, while the catalog group is set on the
            // context explicitly. The named-catalog test shows that the name then resolves to this
            // store's own live catalog.
            new Request("/?catalog=" + shop.Catalog.Name);
            SiteContext.Current.CatalogContext.CurrentCatalogGroup = shop.Store;
            return ObjectFactory.Instance.Resolve<TransactionLibraryInternal>();
        }

        [Fact]
        public void Adding_a_product_runs_the_Basket_pipeline_over_price_tax_and_totals()
        {
            var shop = NewShop("Basket");

            // The asserts imply a unit price of 80 with 20 VAT per unit (25 %). The line total is
            // therefore 2 × (80 + 20) = 200, the subtotal 2 × 80 = 160 and the order VAT 2 × 20 =
            // 40.
            var line = Library(shop).AddToBasket(2, shop.Product.Sku);

            var order = line.PurchaseOrder;
            Assert.Equal(80m, line.Price);
            Assert.Equal(20m, line.VAT);
            Assert.Equal(200m, line.Total);
            Assert.Equal(160m, order.SubTotal);
            Assert.Equal(40m, order.VAT);
            Assert.Equal(200m, order.OrderTotal);

            new Request("/");
            // The order is found again by its basket id under a new Request, and its stored line
            // and total must match what the pipeline computed.
            var saved = PurchaseOrder.SingleOrDefault(x => x.BasketId == order.BasketId);
            Assert.Equal(200m, saved.OrderLines.Single().Total);
            Assert.Equal(200m, saved.OrderTotal);
        }

        /// <summary>A running campaign of the store with one item: an order amount target and a percentage off the order lines.</summary>
        private static void Campaign(ProductCatalogGroup store, decimal minAmount, decimal percentOff)
        {
            // The campaign runs from a day before now to a day after, so it is live whenever the
            // test runs. It is saved before its item, and the item before its target and award,
            // since each points back to the one above it.
            var campaign = new Campaign { Name = store.Name, Enabled = true, StartsOn = DateTime.Now.AddDays(-1), EndsOn = DateTime.Now.AddDays(1) };
            campaign.ProductCatalogGroups.Add(store);
            campaign.Save();
            var item = new CampaignItem { Campaign = campaign, Name = store.Name, Enabled = true, AnyTargetAppliesAwards = true, AllowNextCampaignItems = true };
            item.Save();
            new OrderAmountTarget { CampaignItem = item, MinAmount = minAmount, EnabledForApply = true, EnabledForDisplay = true }.Save();
            new PercentOffOrderLinesAward { CampaignItem = item, Name = percentOff + " % off", PercentOff = percentOff }.Save();
        }

        [Fact]
        public void A_campaign_of_the_store_takes_its_percentage_off_the_lines_before_tax()
        {
            var shop = NewShop("Campaign");
            Campaign(shop.Store, 0m, 10m);

            var order = Library(shop).AddToBasket(2, shop.Product.Sku).PurchaseOrder;

            var line = order.OrderLines.Single();
            // 10 % of the line's 160 gives a discount of 16. Each unit's 80 drops to 72, whose 25
            // % is VAT of 18 per unit. The line total is 2 × (72 + 18) = 180 and the subtotal is
            // 160 − 16 = 144.
            Assert.Equal(16m, line.Discount);
            Assert.Equal(18m, line.VAT);
            Assert.Equal(180m, line.Total);
            Assert.Equal(144m, order.SubTotal);
            Assert.Equal(16m, order.DiscountTotal);
            Assert.Equal(180m, order.OrderTotal);
            Assert.Equal("10 % off", order.Discounts.Single().Description);
        }

        [Fact]
        public void The_same_product_added_again_goes_on_its_line_unless_a_new_line_is_asked_for()
        {
            var shop = NewShop("Lines");
            var library = Library(shop);

            library.AddToBasket(1, shop.Product.Sku);
            // The second add of the same SKU raises the existing line from 1 to 3 instead of
            // adding a new line.
            var line = library.AddToBasket(2, shop.Product.Sku);
            Assert.Equal(3, line.Quantity);
            Assert.Single(line.PurchaseOrder.OrderLines);

            // Asking for a new line keeps quantities 3 and 1 apart. Four units at 80 + 20 give the
            // total of 400.
            var order = library.AddToBasket(1, shop.Product.Sku, addToExistingLine: false).PurchaseOrder;
            Assert.Equal(new[] { 3, 1 }, order.OrderLines.Select(x => x.Quantity));
            Assert.Equal(400m, order.OrderTotal);
        }

        [Fact]
        public void The_request_s_catalog_is_the_store_s_own_of_that_name_and_a_line_added_naming_another_catalog_takes_its_price_group()
        {
            var shop = NewShop("Named");
            var outletPrices = new PriceGroup { Name = "Named outlet EUR", Currency = shop.Currency, VATRate = 0.25m };
            outletPrices.Save();
            var outlet = new ProductCatalog { Name = "Named outlet", PriceGroup = outletPrices, ProductCatalogGroup = shop.Store };
            outlet.Save();
            // The product gets a second price, 60, in the outlet's price group, so the price a
            // line takes shows which catalog it was added under.
            shop.Product.ProductPrices.Add(new ProductPrice { Product = shop.Product, Price = new Price { Amount = 60m, PriceGroup = outletPrices } });
            shop.Product.Save();
            // Two other catalogs share the shop's catalog name: a deleted one in the same store
            // and a live one in another store. The request must resolve to neither of them.
            new ProductCatalog { Name = shop.Catalog.Name, PriceGroup = outletPrices, ProductCatalogGroup = shop.Store, Deleted = true }.Save();
            var elsewhere = Shop.Create("Named elsewhere");
            elsewhere.Catalog.Name = shop.Catalog.Name;
            elsewhere.Catalog.Save();

            var library = Library(shop);
            Assert.Equal(shop.Catalog.ProductCatalogId, SiteContext.Current.CatalogContext.CurrentCatalog.ProductCatalogId);
            Assert.Equal(80m, library.AddToBasket(shop.Catalog.Name, 1, shop.Product.Sku).Price);
            Assert.Equal(60m, library.AddToBasket(outlet.Name, 1, shop.Product.Sku, addToExistingLine: false).Price);
        }

        [Fact]
        public void The_request_s_category_is_the_current_catalog_s_of_that_name()
        {
            var shop = NewShop("Category named");
            var elsewhere = Shop.Create("Category named elsewhere");
            elsewhere.Category.Name = shop.Category.Name;
            elsewhere.Category.Save();

            // Another store's catalog holds a category of the same name, so the current category
            // must come from the current catalog and not just match by name.
            new Request("/?catalog=" + shop.Catalog.Name + "&category=" + shop.Category.Name);
            SiteContext.Current.CatalogContext.CurrentCatalogGroup = shop.Store;

            Assert.Equal(shop.Category.CategoryId, SiteContext.Current.CatalogContext.CurrentCategory.CategoryId);
        }

        [Fact]
        public void An_unknown_sku_a_variant_outside_a_family_and_a_product_without_a_price_are_not_added()
        {
            var shop = NewShop("Refused");
            var variant = new Product { Sku = shop.Product.Sku, VariantSku = "V", Name = "Variant", ProductDefinition = shop.Product.ProductDefinition, ParentProduct = shop.Product };
            variant.Save();
            var unpriced = new Product { Sku = "Refused-unpriced", Name = "Unpriced", ProductDefinition = shop.Product.ProductDefinition };
            unpriced.Save();
            var library = Library(shop);

            // The unknown SKU and the variant request fail inside the pipeline, which wraps the
            // ArgumentException in a PipelineException. For the unpriced product, only the
            // PipelineException is checked.
            Assert.IsType<ArgumentException>(Assert.Throws<PipelineException>(() => library.AddToBasket(1, "Refused-unknown")).InnerException);
            Assert.IsType<ArgumentException>(Assert.Throws<PipelineException>(() => library.AddToBasket(1, shop.Product.Sku, "V")).InnerException);
            Assert.Throws<PipelineException>(() => library.AddToBasket(1, unpriced.Sku));
            // None of the refused adds may leave a line in the basket.
            Assert.Empty(library.GetBasket().PurchaseOrder.OrderLines);
        }

        [Fact]
        public void A_campaign_discount_stops_at_the_price_and_applies_only_in_its_store_from_its_minimum_amount()
        {
            var full = NewShop("Full discount");
            // 150 % off the line's 160 would be 240. The discount stops at 160, so the order total
            // is 0.
            Campaign(full.Store, 0m, 150m);
            var order = Library(full).AddToBasket(2, full.Product.Sku).PurchaseOrder;
            Assert.Equal(160m, order.OrderLines.Single().Discount);
            Assert.Equal(0m, order.OrderTotal);

            var other = NewShop("Minimum");
            // The order's 200 stays below the 1000 minimum, so no discount is recorded and the
            // total stays 200.
            Campaign(other.Store, 1000m, 10m);
            order = Library(other).AddToBasket(2, other.Product.Sku).PurchaseOrder;
            Assert.Empty(order.Discounts);
            Assert.Equal(200m, order.OrderTotal);
        }
    }
}
