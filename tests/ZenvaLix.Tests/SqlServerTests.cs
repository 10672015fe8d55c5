using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Search;
using ZenvaLix.Transactions;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The program's T-SQL on MariaDB through the SQL Server stand-in (stubs/SqlServer), which the site's configuration names
    /// as its ADO.NET provider and NHibernate driver.
    /// </summary>
    [Collection("database")]
    public class SqlServerTests
    {
        /// <summary>
        /// With no name this resolves the default registration of T; with a name, the component
        /// registered under that name.
        /// </summary>
        private static T Resolve<T>(string name = null) => name == null ? ObjectFactory.Instance.Resolve<T>() : ObjectFactory.Instance.Resolve<T>(name);

        /// <summary>
        /// Adds a product with no price to the shop's category, using the shop's definition. With
        /// the default sortOrder of 0 it shares the shop product's sort order.
        /// </summary>
        private static Product AddProduct(Shop shop, string sku, int sortOrder = 0)
        {
            var product = new Product { Sku = sku, Name = sku, ProductDefinition = shop.Product.ProductDefinition, DisplayOnSite = true };
            product.AddCategory(shop.Category, sortOrder);
            product.Save();
            return product;
        }

        [Fact]
        public void The_category_tree_flags_the_categories_that_have_children_and_products()
        {
            new Request("/");
            var shop = Shop.Create("Tree");
            // A child category under the shop's category; it gets no products.
            var child = new Category { Name = "Tree child", ProductCatalog = shop.Catalog, ParentCategory = shop.Category };
            child.Save();

            // The query returns every category in the database, so the rows are picked out by id.
            var tree = Resolve<IRepository<CategoryTreeView>>().Select(new AllCategoriesTreeViewQuery()).ToList();

            var parent = tree.Single(x => x.CategoryId == shop.Category.CategoryId);
            // The shop's category has both a child and a product, so both flags are set. The child
            // has neither.
            Assert.True(parent.HasChildren && parent.HasProducts);
            var leaf = tree.Single(x => x.CategoryId == child.CategoryId);
            Assert.False(leaf.HasChildren || leaf.HasProducts);
        }

        [Fact]
        public void Product_and_order_search_find_what_matches_with_the_values_of_their_outer_applied_rows()
        {
            new Request("/");
            var shop = Shop.Create("Searched");
            // Only this en-US display name contains "shirt", so the search below should match this
            // product and not the "Other" one.
            shop.Product.AddProductDescription(new ProductDescription { CultureCode = "en-US", DisplayName = "Searched shirt" });
            shop.Product.Save();
            AddProduct(shop, "Other");
            // A completed order in the shop's store, whose customer's last name matches the
            // store's name "Searched".
            new PurchaseOrder
            {
                OrderNumber = "SQL-1", Customer = new Customer { FirstName = "Ann", LastName = "Searched" }, BillingCurrency = shop.Currency, ProductCatalogGroup = shop.Store,
                OrderStatus = OrderStatus.Get((int)OrderStatusCode.CompletedOrder), OrderTotal = 10m, CompletedDate = DateTime.Now
            }.Save();

            // A name search for "shirt" in en-US, limited to the shop's catalog and store.
            var products = Resolve<IRepository<ProductSearchSummary>>().Select(new ProductSearchSummaryQuery
            {
                ProductCatalogs = new[] { shop.Catalog }, ProductCatalogGroups = new[] { shop.Store }, Name = "shirt", CultureCode = "en-US"
            });
            // The order search is limited to the shop's store id and carries the lower-case term
            // "searched".
            var orders = Resolve<IRepository<OrderSearchSummary>>().Select(new OrdersSearchSummaryQuery("en-US", "", "", "searched", "", "", -1, -1, "", new[] { shop.Store.ProductCatalogGroupId }));

            var product = products.Single();
            // The category, price and currency come from rows joined to the product; the price is
            // Shop.Create's default of 100.
            Assert.Equal(new object[] { "Searched-1", "Searched shirt", "Searched category", 100m, "EUR" }, new object[] { product.Sku, product.DisplayName, product.CategoryName, product.PriceAmount, product.PriceCurrency });
            var order = orders.Single();
            // The customer name is built as first name, a space, then last name.
            Assert.Equal(new object[] { "SQL-1", "Ann Searched", "Searched", "EUR" }, new object[] { order.OrderNumber, order.CustomerName, order.StoreName, order.Currency });
        }

        [Fact]
        public void Sorting_renumbers_duplicate_sort_orders_and_priorities_and_then_finds_none()
        {
            new Request("/");
            var shop = Shop.Create("Sorted");
            // Neither catalog nor category gets a sort order set, and the extra product also takes
            // sort order 0. Both campaign items share priority 5, so each query has something to
            // renumber.
            new ProductCatalog { Name = "Sorted 2", PriceGroup = shop.PriceGroup, ProductCatalogGroup = shop.Store }.Save();
            new Category { Name = "Sorted 2", ProductCatalog = shop.Catalog }.Save();
            AddProduct(shop, "Sorted-2");
            var campaign = new Campaign { Name = "Sorted", StartsOn = DateTime.Today, EndsOn = DateTime.Today.AddDays(1), Priority = 0 };
            campaign.Save();
            foreach (var name in new[] { "Sorted 1", "Sorted 2" })
                new CampaignItem { Name = name, Campaign = campaign, Priority = 5 }.Save();

            // Each normalize query returns true when it changed rows. A second run finds nothing
            // left to renumber and returns false.
            foreach (var query in new[] { "NormalizeCatalogSortOrderQuery", "NormalizeCategorySortOrderQuery", "NormalizeCategoryProductSortOrderQuery", "NormalizeCampaignsPriorityOrderQuery", "NormalizePromotionsPriorityOrderQuery" })
            {
                Assert.True(Resolve<IQuery<bool>>(query).Execute(), query);
                Assert.False(Resolve<IQuery<bool>>(query).Execute(), query);
            }

            using (var connection = DbConnectionFactory.Create(Resolve<IConnectionStringLocator>().LocateConnectionString()))
            {
                // After normalizing, sort orders within each parent run 0, 1.
                Assert.Equal(new[] { 0, 1 }, connection.Query<int>("SELECT SortOrder FROM zenvaLix_ProductCatalog WHERE ProductCatalogGroupId = @id ORDER BY 1", new { id = shop.Store.ProductCatalogGroupId }));
                Assert.Equal(new[] { 0, 1 }, connection.Query<int>("SELECT SortOrder FROM zenvaLix_Category WHERE ProductCatalogId = @id ORDER BY 1", new { id = shop.Catalog.ProductCatalogId }));
                Assert.Equal(new[] { 0, 1 }, connection.Query<int>("SELECT SortOrder FROM zenvaLix_CategoryProductRelation WHERE CategoryId = @id ORDER BY 1", new { id = shop.Category.CategoryId }));
                // Campaign item priorities run 1, 2 instead of 5, 5.
                Assert.Equal(new[] { 1, 2 }, connection.Query<int>("SELECT Priority FROM zenvaLix_CampaignItem WHERE CampaignId = @id ORDER BY 1", new { id = campaign.CampaignId }));
                // The campaign's priority, first saved as 0, is no longer 0.
                Assert.NotEqual(0, connection.QuerySingle<int>("SELECT Priority FROM zenvaLix_Campaign WHERE CampaignId = @id", new { id = campaign.CampaignId }));
            }
        }

        /// <summary>The one item that the search's fetcher of T reads for the id, in the first language.</summary>
        private static T Fetch<T>(Guid id) => Resolve<IFetcher<T>>().InBatches(new[] { id }).Single().Single().Values.First();

        [Fact]
        public void The_search_fetchers_read_everything_in_batches_and_what_is_asked_for_by_id()
        {
            new Request("/");
            var shop = Shop.Create("Fetched");
            var other = AddProduct(shop, "Fetched-2");
            // The product fetcher is used both for paging through everything and for reading by
            // id.
            var products = Resolve<IFetcher<Search.Models.Product>>();

            // Pages of one product until the page past the last, which is empty.
            var all = products.InBatches(batchSize: 1).Take(1000).Select(batch => batch.Single().Values.First().Guid).ToList();
            // Asking by ids gives a single batch. Each item's Values.First() is its first
            // language, and items come back in the order of the ids asked for.
            var byIds = products.InBatches(new[] { shop.Product.Guid, other.Guid }).Single().Select(x => x.Values.First()).ToList();

            // No product Guid appears on two pages.
            Assert.Equal(all.Distinct().Count(), all.Count);
            Assert.Contains(shop.Product.Guid, all);
            Assert.Equal(new[] { "Fetched-1", "Fetched-2" }, byIds.Select(x => x.Sku));
            // The fetched product lists the Guids of its category and its price group.
            Assert.Equal(new[] { shop.Category.Guid }, byIds[0].Categories);
            Assert.Equal(new[] { shop.PriceGroup.Guid }, byIds[0].PriceGroups);
            // The other fetchers also read a single entity back by its Guid.
            Assert.Equal(shop.Category.Guid, Fetch<Search.Models.Category>(shop.Category.Guid).Guid);
            Assert.Equal(shop.Catalog.Guid, Fetch<Search.Models.ProductCatalog>(shop.Catalog.Guid).Guid);
            Assert.Equal(shop.Store.Guid, Fetch<Search.Models.ProductCatalogGroup>(shop.Store.Guid).Guid);
            Assert.Equal(shop.PriceGroup.Guid, Fetch<Search.Models.PriceGroup>(shop.PriceGroup.Guid).Guid);
        }

        [Fact]
        public void The_basket_conversion_rate_is_a_whole_percent_as_T_SQL_divides_integers()
        {
            new Request("/");
            var shop = Shop.Create("Converted");
            // Two baskets and one completed order: 100 × 1 / 3 in integer arithmetic gives 33, not
            // 33.33.
            foreach (var status in new[] { OrderStatusCode.Basket, OrderStatusCode.Basket, OrderStatusCode.CompletedOrder })
                new PurchaseOrder { OrderStatus = OrderStatus.Get((int)status), BillingCurrency = shop.Currency, ProductCatalogGroup = shop.Store, OrderTotal = 10m, CompletedDate = DateTime.Now }.Save();

            var rate = Resolve<IQuery<DashboardOverviewQueryArgs, BasketConversionQueryResult>>().Execute(new DashboardOverviewQueryArgs
            {
                From = DateTime.Now.AddDays(-1), To = DateTime.Now.AddDays(1), StoreGuids = new List<Guid> { shop.Store.Guid }
            });

            Assert.Equal(33, rate.BasketConversionRatePercent);
        }

        [Fact]
        public void The_bulk_inserts_write_voucher_codes_into_their_dbo_table()
        {
            new Request("/");
            var campaign = new Campaign { Name = "Bulk", StartsOn = DateTime.Today, EndsOn = DateTime.Today };
            campaign.Save();
            var item = new CampaignItem { Name = "Bulk", Campaign = campaign };
            item.Save();
            var target = new VoucherTarget { Name = "Bulk", CampaignItem = item };
            target.Save();

            // Two codes are bulk-inserted with a maximum of 2 uses each.
            Resolve<IRepository<VoucherCode>>().Execute(Resolve<IVoucherCodeBulkInsertQuery>().GetQuery(target, 2, new[] { "BULK-1", "BULK-2" }));
            // The promo code insert sets a maximum of 5 uses on its own code and returns the Guids
            // of the rows it inserted.
            var ids = Resolve<IQuery<InsertPromoCodesQueryArgs, InsertPromoCodesQueryResult>>().Execute(new InsertPromoCodesQueryArgs
            {
                VoucherTargetId = target.VoucherTargetId, PromoCodesWithMaxUses = new[] { new InsertPromoCodesQueryArgs.PromoCode { Code = "BULK-3", MaxUses = 5 } }
            }).InsertedIds;

            // The codes are read back by their shared prefix and sorted, so BULK-3 is last.
            var codes = Resolve<IRepository<VoucherCode>>().Select(x => x.Code.StartsWith("BULK-")).OrderBy(x => x.Code).ToList();
            Assert.Equal(new[] { "BULK-1", "BULK-2", "BULK-3" }, codes.Select(x => x.Code));
            Assert.Equal(new[] { 2, 2, 5 }, codes.Select(x => x.MaxUses));
            Assert.Equal(ids.Single(), codes[2].Guid);
        }

        /// <summary>
        /// Runs raw SQL through Dapper and returns untyped rows, so tests can read columns by name.
        /// </summary>
        private static List<dynamic> Run(string sql)
        {
            using (var connection = DbConnectionFactory.Create(Resolve<IConnectionStringLocator>().LocateConnectionString()))
                return connection.Query(sql).ToList();
        }

        [Fact]
        public void An_outer_apply_reads_the_first_row_of_its_ordered_subquery_or_null_when_it_has_none()
        {
            new Request("/");
            // Outer row 1 matches three inner rows, and TOP 1 by m descending keeps 30. Outer row
            // 2 matches none, so OUTER APPLY still returns it with m null.
            var rows = Run(@"SELECT o.n, best.m FROM (SELECT 1 AS n UNION ALL SELECT 2) o
                OUTER APPLY (SELECT TOP 1 i.m FROM (SELECT 1 AS k, 10 AS m UNION ALL SELECT 1, 30 UNION ALL SELECT 1, 20) i WHERE i.k = o.n ORDER BY i.m DESC) AS best
                ORDER BY o.n");

            Assert.Equal(new int?[] { 30, null }, rows.Select(x => (int?)x.m));
        }

        [Fact]
        public void A_common_table_expression_that_reads_itself_recurses()
        {
            new Request("/");
            // The anchor gives 1, and each pass adds 1 while n < 4, which yields 1, 2, 3, 4.
            var rows = Run("WITH numbers AS (SELECT 1 AS n UNION ALL SELECT n + 1 FROM numbers WHERE n < 4) SELECT n FROM numbers");

            Assert.Equal(new[] { 1, 2, 3, 4 }, rows.Select(x => (int)x.n));
        }

        [Fact]
        public void A_web_API_action_s_transaction_scope_commits_its_writes_and_a_scope_not_completed_writes_nothing()
        {
            new Request("/");
            var shop = Shop.Create("Scope");
            // A second catalog in the same store with the same sort order as the first, so the two
            // collide.
            new ProductCatalog { Name = "Scope 2", PriceGroup = shop.PriceGroup, ProductCatalogGroup = shop.Store, SortOrder = shop.Catalog.SortOrder }.Save();
            // The scope is disposed without Complete, so this country save must roll back.
            using (new System.Transactions.TransactionScope())
                Resolve<IRepository<Country>>().Save(new Country { Name = "Scope", Culture = "da-DK" });

            // The store's catalogs API action, called as admin, runs in its own transaction scope.
            // Its committed writes show up in the checks below.
            Assert.Equal(System.Net.HttpStatusCode.OK, SystemHttpTests.Get("/Zenvalixapi/v2/stores/" + shop.Store.Guid + "/catalogs", "admin").StatusCode);

            // A new request, so the checks below read the database again.
            new Request("/");
            // After the API call, the two catalogs no longer share a sort order.
            Assert.NotEqual(ProductCatalog.SingleOrDefault(x => x.Name == "Scope").SortOrder, ProductCatalog.SingleOrDefault(x => x.Name == "Scope 2").SortOrder);
            Assert.Null(Country.SingleOrDefault(x => x.Name == "Scope"));
        }
    }
}
