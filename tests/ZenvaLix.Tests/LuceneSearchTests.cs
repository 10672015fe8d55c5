/*
 * Exercises the product search index on the Lucene provider and the RavenDB search beside it,
 * through the catalog library, the save and delete pipelines and the scratch indexer. The
 * constructor resolves the product index and adds a Colour field and a EUR price field with two
 * ranges to its definition, which the facet tests count against. Tests either write models
 * straight into the index with Write and the Product helper, or create a shop in the database and
 * let a pipeline or the indexer fill the index. Most queries are narrowed to a fresh category Guid
 * or the created shop's Guids, so that other records in the index do not change the counts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.Api;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Indexers;
using ZenvaLix.Search.Lucene;
using ZenvaLix.Search.Models;
using Xunit;
using Range = ZenvaLix.Search.Facets.Range;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The search indexes of ZenvaLix.Search on the Lucene provider, as the site's Search.config wires them (the index under
    /// the test run's own App_Data/Search), and the RavenDB search beside them.
    /// </summary>
    [Collection("database")]
    public class LuceneSearchTests
    {
        /// <summary>
        /// Every write and search here uses this culture, so the models written and the searches
        /// run meet in the same language's index.
        /// </summary>
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        private readonly IIndex<Product> _products;

        public LuceneSearchTests()
        {
            // A request is begun before resolving, so the container's services have a current
            // request to work within.
            new Request("/");
            _products = ObjectFactory.Instance.Resolve<IIndex<Product>>();
            // A shop's own product definition: a user-defined field faceted on, and price ranges of one price group.
            var definition = _products.Definition;
            // Set by key, so the constructor running again for each test replaces these entries
            // instead of adding more; Colour is faceted as text, matching what the Product helper
            // stores under it.
            definition.Fields["Colour"] = IndexOptions.None;
            definition.Facets["Colour"] = new FacetOptions { FacetFieldType = typeof(string) };
            // The price facet buckets the EUR entry of UnitPrices into '0 - 50' and '50 - 150';
            // the facet test looks values up by these exact strings.
            definition.Fields["UnitPrices.EUR"] = IndexOptions.None;
            definition.Facets["UnitPrices.EUR"] = new FacetOptions { FacetFieldType = typeof(decimal), Ranges = new List<Range> { new Range("0 - 50"), new Range("50 - 150") } };
        }

        /// <summary>Writes the models to the index as the indexers do: through the provider's writers, on both sides.</summary>
        private static void Write<T>(IIndex<T> index, params T[] models) where T : class
        {
            // GetWriter picks the writer for this index and culture, and UpdateBatch writes all
            // models in one call; the tests search right after, without waiting.
            ObjectFactory.Instance.Resolve<IIndexToggle>().Write(writers => writers.GetWriter(index, English).UpdateBatch(models));
        }

        /// <summary>
        /// Builds an index model, not a database entity: a random Guid, the SKU doubling as Name,
        /// one category and a single EUR price for the price facet.
        /// </summary>
        private static Product Product(string sku, string displayName, string colour, decimal price, Guid category, ProductType type = ProductType.Product)
        {
            var product = new Product
            {
                Guid = Guid.NewGuid(), Sku = sku, Name = sku, DisplayName = displayName, ProductType = type,
                Categories = new List<Guid> { category }, UnitPrices = new Dictionary<string, decimal> { { "EUR", price } }
            };
            // Colour goes through the model's indexer, matching the user-defined field the
            // constructor added to the definition.
            product["Colour"] = colour;
            return product;
        }

        /// <summary>
        /// Resolved on each read; the cast throws InvalidCastException if the container maps
        /// ICatalogLibrary to any other class.
        /// </summary>
        private static CatalogLibrary Library => (CatalogLibrary)ObjectFactory.Instance.Resolve<ICatalogLibrary>();

        [Fact]
        public void A_product_saved_through_the_pipeline_is_indexed_and_one_deleted_through_the_pipeline_is_gone()
        {
            var shop = Shop.Create("LuceneSave");

            // The save pipeline is what puts the product into the index; the assertion shows the
            // shop's product SKU is the shop name followed by '-1'.
            PipelineFactory.Create<EntitiesV2.Product>("SaveProduct").Execute(shop.Product);
            Assert.Equal("LuceneSave-1", _products.Find(English).Where(p => p.Guid == shop.Product.Guid).Single().Sku);

            // A fresh request, then the product loaded again by Guid, before the delete pipeline
            // runs on it.
            new Request("/");
            PipelineFactory.Create<EntitiesV2.Product>("DeleteProduct").Execute(EntitiesV2.Product.SingleOrDefault(x => x.Guid == shop.Product.Guid));
            Assert.Null(_products.Find(English).Where(p => p.Guid == shop.Product.Guid).SingleOrDefault());
        }

        [Fact]
        public void The_rebuild_from_scratch_gives_the_catalog_library_the_stores_catalogs_categories_and_products_with_their_prices()
        {
            // The shop's product gets a price of 42; catalog and category are flagged for display
            // and saved before the rebuild reads them.
            var shop = Shop.Create("LuceneScratch", 42m);
            shop.Catalog.DisplayOnWebSite = true;
            shop.Catalog.Save();
            shop.Category.DisplayOnSite = true;
            shop.Category.Save();
            shop.Product.ProductPrices.Single().MinimumQuantity = 1;
            // A value of a field of the product's definition, which the product fetch reads as well.
            shop.Product.ProductDefinition.AddProductDefinitionField(new EntitiesV2.ProductDefinitionField { Name = "Colour", DataType = EntitiesV2.DataType.SingleOrDefault(x => x.DefinitionName == "ShortText") });
            shop.Product.ProductDefinition.Save();
            shop.Product["Colour"].Value = "Red";
            shop.Product.Save();

            // Rebuilds from the database; everything asserted below is read from the indexes it
            // fills, not from the entities above.
            ObjectFactory.Instance.Resolve<IScratchIndexer>().Index();

            var library = Library;
            Assert.Equal("LuceneScratch", library.GetCatalog(shop.Catalog.Guid).Name);
            // Single fails unless the catalog has exactly one root category.
            var category = library.GetRootCategories(shop.Catalog.Guid).Single();
            Assert.Equal(shop.Category.Guid, category.Guid);
            var product = library.GetProducts(category.Guid).Single();
            // UnitPrices is keyed by price group name, so the 42 from Shop.Create is read under
            // shop.PriceGroup.Name.
            Assert.Equal(42m, product.UnitPrices[shop.PriceGroup.Name]);
            Assert.Equal(shop.Product.Guid, library.GetProduct(shop.Product.Sku).Guid);
            // Price groups have their own index, filled by the same rebuild.
            var priceGroups = ObjectFactory.Instance.Resolve<IIndex<PriceGroup>>();
            Assert.Equal(shop.PriceGroup.Name, priceGroups.Find(English).Where(p => p.Guid == shop.PriceGroup.Guid).Single().Name);
        }

        [Fact]
        public void The_catalog_library_finds_products_by_full_text_and_counts_the_facets_of_the_others_selected()
        {
            var category = Guid.NewGuid();
            // Two red products at 40 and 60, a blue one at 120, and a red variant at 40.
            Write(_products,
                Product("L-Red-Shoe", "Red running shoes", "Red", 40m, category),
                Product("L-Blue-Shoe", "Blue running shoes", "Blue", 120m, category),
                Product("L-Red-Hat", "Red hat", "Red", 60m, category),
                Product("L-Red-Shoe-42", "Red running shoes, size 42", "Red", 40m, category, ProductType.Variant));

            // The singular 'shoe' matches names holding 'shoes'; Find returns the variant too, so
            // three SKUs come back and the hat does not.
            var fullText = _products.Find(English).Where(p => p.Categories.Contains(category) && p.DisplayName == Match.FullText("running shoe")).ToList();
            Assert.Equal(new[] { "L-Blue-Shoe", "L-Red-Shoe", "L-Red-Shoe-42" }, fullText.Select(p => p.Sku).OrderBy(s => s));

            // With Red selected the library returns the two red products, leaving out the red
            // variant that Find returned above.
            var result = Library.GetProducts(category, new FacetDictionary { { "Colour", new[] { "Red" } } });

            Assert.Equal(new[] { "L-Red-Hat", "L-Red-Shoe" }, result.Select(p => p.Sku).OrderBy(s => s));
            // The selected facet still counts its other values; the price ranges count the products of the selection.
            var colours = result.Facets.Single(f => f.Name == "Colour").FacetValues.ToDictionary(v => v.Value, v => v.Count);
            // Counted without the Colour selection, the three non-variant products give Red 2
            // (shoe, hat) and Blue 1.
            Assert.Equal(new Dictionary<string, uint> { { "Red", 2 }, { "Blue", 1 } }, colours);
            var prices = result.Facets.Single(f => f.Name == "UnitPrices.EUR").FacetValues.ToDictionary(v => v.Value, v => v.Count);
            // Of the red selection, the shoe at 40 falls in '0 - 50' and the hat at 60 in '50 -
            // 150', one each.
            Assert.Equal(1u, prices["0 - 50"]);
            Assert.Equal(1u, prices["50 - 150"]);
            // Only the red shoe lies in '0 - 50' among non-variants; the blue shoe at 120 and the
            // hat at 60 do not.
            Assert.Equal(new[] { "L-Red-Shoe" }, Library.GetProducts(category, new FacetDictionary { { "UnitPrices.EUR", new[] { "0 - 50" } } }).Select(p => p.Sku));
        }

        [Fact]
        public void A_search_suggests_the_names_that_begin_with_a_partial_term_and_with_fuzzy_ones_those_spelled_near_it()
        {
            var category = Guid.NewGuid();
            Write(_products, Product("Lantern", "Lantern", "Black", 10m, category), Product("Lamp", "Lamp", "White", 10m, category));

            // Without the fuzzy flag the match is by prefix on Name: 'lant' gives Lantern and not
            // Lamp.
            Assert.Contains("Lantern", _products.Find(English).ToSuggestions("Name", "lant").Suggestions);
            Assert.DoesNotContain("Lamp", _products.Find(English).ToSuggestions("Name", "lant").Suggestions);
            // With the flag set, 'lamtern', one letter off Lantern, still suggests it.
            Assert.Contains("Lantern", _products.Find(English).ToSuggestions("Name", "lamtern", true).Suggestions);
        }

        [Fact]
        public void The_RavenDB_search_finds_a_product_saved_through_the_pipeline_by_name_and_suggests_its_name_and_deleting_it_drops_its_variants_records()
        {
            // The variant shares the product's SKU and differs by VariantSku 'V'; it is saved
            // before the pipeline runs so the pipeline sees it.
            var shop = Shop.Create("RavenLucene");
            var variant = new EntitiesV2.Product { Sku = shop.Product.Sku, VariantSku = "V", Name = "RavenLucene variant", ProductDefinition = shop.Product.ProductDefinition };
            shop.Product.AddVariant(variant);
            shop.Product.Save();

            PipelineFactory.Create<EntitiesV2.Product>("SaveProduct").Execute(shop.Product);

            // Single throws if anything else, such as the variant, also matched the name.
            Assert.Equal(shop.Product.Sku, Api.SearchLibrary.GetProductsByName("RavenLucene product").Single().Sku);
            // The partial lowercase term yields the whole lowercase term.
            Assert.Contains("ravenlucene", ObjectFactory.Instance.Resolve<ISuggestOtherSearchTerms>().GetSuggestions("ravenlucen"));

            // Records are read straight from the RavenDB store, keyed 'searchRecords/' plus the
            // variant's Guid.
            var records = ObjectFactory.Instance.Resolve<ZenvaLix.Search.RavenDB.IRavenDbStoreProvider>().GetStore();
            using (var session = records.OpenSession())
                Assert.NotNull(session.Load<ZenvaLix.Documents.SearchRecord>("searchRecords/" + variant.Guid));
            new Request("/");
            // Deleting the parent product through the pipeline must remove the variant's record as
            // well.
            PipelineFactory.Create<EntitiesV2.Product>("DeleteProduct").Execute(EntitiesV2.Product.SingleOrDefault(x => x.Guid == shop.Product.Guid));
            using (var session = records.OpenSession())
                Assert.Null(session.Load<ZenvaLix.Documents.SearchRecord>("searchRecords/" + variant.Guid));
        }

        /// <summary>Languages whose save runs what it is given while the first language is saved.</summary>
        private class LanguagesSavedSlowly : IPipeline<Infrastructure.Globalization.Language>, Infrastructure.Globalization.ILanguageService
        {
            /// <summary>
            /// Run from inside Execute while the index maker saves a language; the test uses it to
            /// start a second caller at that moment.
            /// </summary>
            public Action WhileSaving;

            public IList<Infrastructure.Globalization.Language> GetAllLanguages() => new[] { new Infrastructure.Globalization.Language("English", "en-US") };

            /// <summary>
            /// Acts as the language save pipeline: it runs WhileSaving and then reports success.
            /// </summary>
            public PipelineExecutionResult Execute(Infrastructure.Globalization.Language subject)
            {
                WhileSaving();
                return PipelineExecutionResult.Success;
            }
        }

        [Fact]
        public void A_RavenDB_search_begun_while_another_makes_the_indexes_waits_until_they_are_made()
        {
            // The private static flag is set to true so EnsureExistenceOfIndexes does its work
            // even if it already ran; finally puts back the earlier value.
            var notYetRun = typeof(ZenvaLix.Search.RavenDB.EnsureTheExistenceOfRavenIndexes).GetField("_notYetRun", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var before = notYetRun.GetValue(null);
            notYetRun.SetValue(null, true);
            try
            {
                var languages = new LanguagesSavedSlowly();
                // One object serves as both arguments, since it implements the language service
                // and the language save pipeline.
                var indexes = new ZenvaLix.Search.RavenDB.EnsureTheExistenceOfRavenIndexes(languages, languages);
                var second = new System.Threading.Thread(indexes.EnsureExistenceOfIndexes);
                var secondReturned = false;
                // While the first caller is mid-save, the second is started and given 500 ms; Join
                // returns false if it has not finished by then.
                languages.WhileSaving = () =>
                {
                    second.Start();
                    secondReturned = second.Join(500);
                };

                indexes.EnsureExistenceOfIndexes();
                // Lets the second caller finish once the first is done.
                second.Join();
                // False means the second call stayed blocked while the first was still making the
                // indexes.
                Assert.False(secondReturned);
            }
            finally
            {
                notYetRun.SetValue(null, before);
            }
        }

        [Fact]
        public void Where_clauses_on_enums_lists_nulls_and_numbers_become_queries_and_an_empty_search_finds_everything()
        {
            var category = Guid.NewGuid();
            // A parent and its variant, each with a numeric Id under the indexer; only the variant
            // sets ParentProduct.
            var parent = Product("L-Where-1", "One", "Red", 10m, category);
            parent["Id"] = 1;
            var variant = Product("L-Where-2", "Two", "Red", 20m, category, ProductType.Variant);
            variant.ParentProduct = parent.Guid;
            variant["Id"] = 2;
            Write(_products, parent, variant);

            // Each assertion starts from a new search narrowed to the category and adds its own
            // clause.
            ISearch<Product> Find() => _products.Find(English).Where(p => p.Categories.Contains(category));
            Assert.Equal(2, Find().Count());
            // Enum inequality and the null check on ParentProduct both leave only the parent.
            Assert.Equal("L-Where-1", Find().Where(p => p.ProductType != ProductType.Variant).Single().Sku);
            Assert.Equal("L-Where-1", Find().Where(p => p.ParentProduct == null).Single().Sku);
            // The cast Id compares as a number: 2 > 1 keeps the variant.
            Assert.Equal("L-Where-2", Find().Where(p => (int)p["Id"] > 1).Single().Sku);
            // Contains on a local array matches any of its values; only 'L-Where-2' exists.
            Assert.Equal("L-Where-2", Find().Where(p => new[] { "L-Where-2", "Else" }.Contains(p.Sku)).Single().Sku);
            // Descending by SKU, 'L-Where-2' sorts before 'L-Where-1'.
            Assert.Equal(new[] { "L-Where-2", "L-Where-1" }, Find().OrderByDescending(p => p.Sku).ToList().Select(p => p.Sku));
        }

        [Fact]
        public void A_facet_the_definition_does_not_name_fails_the_search()
        {
            // 'Unknown' is no facet of the definition, so GetProducts throws
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => Library.GetProducts(Guid.NewGuid(), new FacetDictionary { { "Unknown", new[] { "x" } } }));
        }
    }
}
