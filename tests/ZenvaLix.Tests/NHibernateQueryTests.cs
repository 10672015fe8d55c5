/*
 * Runs the catalog and product-properties queries and several canned catalog queries against the
 * database, and checks what they return. Each query is resolved from ObjectFactory, as the web API
 * resolves it. Every step first builds a new Request, so HttpContext.Current is a fresh request
 * before the container is used. The Store helper saves two catalogs with known sort orders and
 * names, and the tests then read them back through the queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>ZenvaLix.NHibernate's catalogs and product properties queries, resolved from the container as the web API resolves it.</summary>
    [Collection("database")]
    public class NHibernateQueryTests
    {
        /// <summary>
        /// Queries the shop's catalog group in the da-DK culture, 10 at a time by default. A null
        /// marker starts from the first catalog.
        /// </summary>
        private static CatalogsQueryResult Catalogs(Shop shop, System.Guid? marker = null, int limit = 10)
        {
            new Request("/");
            return ObjectFactory.Instance.Resolve<IQuery<CatalogsQueryArgs, CatalogsQueryResult>>()
                .Execute(new CatalogsQueryArgs { ProductCatalogGroupId = shop.Store.ProductCatalogGroupId, CultureCode = "da-DK", Marker = marker, Limit = limit });
        }

        /// <summary>A store's first catalog (with a category) and a second one with a Danish name, after it in sort order.</summary>
        private static Shop Store(string name)
        {
            // Gives the setup its own HttpContext, so per-request components are not shared with
            // whatever ran before.
            new Request("/");
            var shop = Shop.Create(name);
            // Fixes the first catalog at sort order 1 and the second at 2, so the expected order
            // of the results does not depend on insertion order.
            shop.Catalog.SortOrder = 1;
            shop.Catalog.Save();
            var second = new ProductCatalog { Name = name + " 2", PriceGroup = shop.PriceGroup, ProductCatalogGroup = shop.Store, SortOrder = 2 };
            // Only the second catalog gets a da-DK description here, so its expected display name
            // is the Danish one.
            second.AddDescription(new ProductCatalogDescription { CultureCode = "da-DK", DisplayName = "Andet katalog" });
            second.Save();
            return shop;
        }

        [Fact]
        public void The_catalogs_query_returns_the_store_s_saved_catalogs_in_sort_order_with_their_names_in_the_culture()
        {
            var shop = Store("Queries");

            var result = Catalogs(shop);

            Assert.Equal(2, result.TotalCount);
            // The names come back in sort order: "Queries" for the first catalog, then the second
            // catalog's da-DK description.
            Assert.Equal(new[] { "Queries", "Andet katalog" }, result.Items.Select(x => x.DisplayName));
            Assert.Equal(shop.Catalog.Guid, result.Items[0].Guid);
            // The first catalog has the shop's category and the second has none, so only the first
            // reports children.
            Assert.Equal(new[] { true, false }, result.Items.Select(x => x.HasChildren));
        }

        [Fact]
        public void The_catalogs_query_pages_after_the_marker_and_leaves_deleted_catalogs_out()
        {
            var shop = Store("Paged");
            // A third catalog, saved as deleted, lies after the marker in sort order, so the page
            // could pick it up if the query did not exclude it.
            new ProductCatalog { Name = "Paged deleted", PriceGroup = shop.PriceGroup, ProductCatalogGroup = shop.Store, SortOrder = 3, Deleted = true }.Save();

            // The marker is the first catalog and the limit is 1, so the page holds what follows
            // it: sort order 2 and, if counted, 3.
            var page = Catalogs(shop, shop.Catalog.Guid, limit: 1);

            // The total of 2 counts the store's undeleted catalogs rather than the page size, and
            // the deleted one is left out of it.
            Assert.Equal(2, page.TotalCount);
            Assert.Equal("Andet katalog", page.Items.Single().DisplayName);
        }

        [Fact]
        public void The_product_properties_query_returns_the_product_s_field_values_as_SystemHttp_s_product_details_ask()
        {
            new Request("/");
            var shop = Shop.Create("Properties");
            // The new field takes the data type whose DefinitionName is "ShortText". The
            // definition is saved before the product's value for that field is set.
            shop.Product.ProductDefinition.AddProductDefinitionField(new ProductDefinitionField { Name = "Colour", DataType = DataType.SingleOrDefault(x => x.DefinitionName == "ShortText") });
            shop.Product.ProductDefinition.Save();
            shop.Product["Colour"].Value = "Red";
            shop.Product.Save();

            // The query runs in a request context separate from the one that saved the product.
            new Request("/");
            var result = ObjectFactory.Instance.Resolve<IQuery<ProductPropertiesQueryArgs, ProductPropertiesQueryResult>>()
                .Execute(new ProductPropertiesQueryArgs { ProductGuid = shop.Product.Guid, CultureCode = "en-US", Limit = int.MaxValue });

            // Each item is joined as "Name=Value", so the single expected entry checks both the
            // field name and its saved value.
            Assert.Equal(new[] { "Colour=Red" }, result.Items.Select(x => x.Name + "=" + x.Value));
        }

        /// <summary>
        /// Resolves the repository for the query's row type and materialises the rows, so
        /// Assert.Empty sees a finished list.
        /// </summary>
        private static List<T> Select<T>(ICannedQuery<T> query) where T : class => ObjectFactory.Instance.Resolve<IRepository<T>>().Select(query).ToList();

        [Fact]
        public void The_catalog_queries_by_lists_of_ids_find_nothing_for_an_empty_list()
        {
            new Request("/");
            var shop = Shop.Create("Empty lists");

            // Each query below receives an empty id or entity list (and, for the prices query, an
            // empty price-group list) and must return no rows.
            Assert.Empty(Select(new ProductsByGuidsQuery(new List<Guid>())));
            Assert.Empty(Select(new ProductPricesQueryForProductsAndPriceGroups(new[] { shop.Product.Guid }, new List<Guid>())));
            Assert.Empty(Select(new ProductSearchQuery { ProductCatalogGroups = new[] { shop.Store }, ProductCatalogs = new List<ProductCatalog>() }));
            Assert.Empty(Select(new CategoriesByGuidsQuery(new List<Guid>())));
            Assert.Empty(Select(new AllCategoriesForCatalogsQuery(new List<int>())));
        }
    }
}
