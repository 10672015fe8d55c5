/*
 * Runs the product index and the catalog library against a local Elasticsearch server started from
 * elasticsearch.py. ElasticsearchSite starts that server on a free port and waits until it
 * answers. It then swaps the container held by ObjectFactory for one built with the Elasticsearch
 * search configuration, and Dispose puts the old container back and stops the server.
 * ElasticsearchTests takes the site as a class fixture and adds a Colour field and facets to the
 * product definition. Its tests write products through the index writer and check finding,
 * deleting, full-text search, facet counts, facet filters and suggestions, each under a new
 * category Guid it filters on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Castle.Windsor;
using ZenvaLix.Api;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search;
using ZenvaLix.Search.ElasticSearch;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Indexers;
using ZenvaLix.Search.Models;
using Xunit;
using Range = ZenvaLix.Search.Facets.Range;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The site's wiring with the Elasticsearch provider configured (Search.ElasticSearch.config included before Search.config,
    /// as README says), on the stand-in Elasticsearch server started here on a port of its own.
    /// </summary>
    public class ElasticsearchSite : IDisposable
    {
        /// <summary>
        /// ObjectFactory's private _container field is reached by reflection, so the fixture can
        /// replace the container every Resolve uses and later restore it.
        /// </summary>
        private static readonly FieldInfo Container = typeof(ObjectFactory).GetField("_container", BindingFlags.NonPublic | BindingFlags.Instance);
        private readonly object _siteContainer;
        private readonly Process _server;
        /// <summary>
        /// A new temp folder per fixture holds the server's data, so runs do not share an index.
        /// Stop deletes it.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "zenvalix-elasticsearch-" + Guid.NewGuid().ToString("N"));

        public ElasticsearchSite()
        {
            // Binding to port 0 lets the OS choose a free port. The listener is stopped at once so
            // the server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = Process.Start(new ProcessStartInfo("python3", $"elasticsearch.py --port {port} --data {_data}")
                { UseShellExecute = false, RedirectStandardError = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
            // Its log of the requests is read and dropped, so that a full pipe never stops it.
            _server.ErrorDataReceived += (sender, e) => { };
            _server.BeginErrorReadLine();
            Uri = new Uri($"http://127.0.0.1:{port}/");
            try
            {
                // The server is polled every 100 ms. After 100 failed tries, about ten seconds,
                // the start counts as failed.
                for (var tries = 0; !Answers(); tries++)
                {
                    if (tries == 100) throw new InvalidOperationException("The Elasticsearch stand-in did not start.");
                    System.Threading.Thread.Sleep(100);
                }
                // The old container is read only once the server answers, so Dispose has the
                // site's own container to put back.
                _siteContainer = Container.GetValue(ObjectFactory.Instance);
                Container.SetValue(ObjectFactory.Instance, SiteWithElasticsearch());
            }
            catch
            {
                // When the constructor throws, no fixture object exists to be disposed, so the
                // process is killed and the data folder removed here.
                Stop();
                throw;
            }
        }

        /// <summary>The site's container, with Search.ElasticSearch.config included before Search.config and its server here.</summary>
        private WindsorContainer SiteWithElasticsearch()
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "umbraco", "zenvalix", "Configuration");
            var components = Path.Combine(folder, "components.elasticsearch-tests.config");
            // The copy gets Search.ElasticSearch.config included just before Search.config. If
            // components.config lacks that exact include line, Replace leaves the copy unchanged.
            File.WriteAllText(components, File.ReadAllText(Path.Combine(folder, "components.config"))
                .Replace("<include uri=\"file://Search.config\" />", "<include uri=\"file://Search.ElasticSearch.config\" /><include uri=\"file://Search.config\" />"));
            // The container type is found by its name in ObjectFactory's assembly and built from
            // the copy's path. The copy is deleted only after the constructor has read it.
            var container = (WindsorContainer)Activator.CreateInstance(typeof(ObjectFactory).Assembly.GetType("ZenvaLix.Infrastructure.ExtendedWindsorContainer"), components);
            File.Delete(components);
            ((SingleNodeConnectionSettingsProvider)container.Resolve<IConnectionSettingsProvider>()).Uri = Uri;
            return container;
        }

        public Uri Uri { get; }

        private bool Answers()
        {
            try
            {
                // WebClient throws a WebException both when nothing listens and when the reply has
                // an error status, so only a successful reply counts as an answer.
                using (var client = new WebClient()) client.DownloadString(Uri);
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            // The site's own container goes back first, so later resolves no longer reach the
            // Elasticsearch wiring once the server is gone.
            Container.SetValue(ObjectFactory.Instance, _siteContainer);
            Stop();
        }

        private void Stop()
        {
            _server.Kill();
            _server.WaitForExit();
            // The folder is deleted recursively, and only if the server created it.
            if (Directory.Exists(_data)) Directory.Delete(_data, true);
        }
    }

    [Collection("database")]
    public class ElasticsearchTests : IClassFixture<ElasticsearchSite>
    {
        /// <summary>
        /// The same culture is used to write and to find, so written products are found in it.
        /// </summary>
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// This is resolved in a field initializer. The class fixture is built before the test
        /// class instance, so the index already comes from the Elasticsearch container.
        /// </summary>
        private readonly IIndex<Product> _products = ObjectFactory.Instance.Resolve<IIndex<Product>>();

        private readonly ElasticsearchSite _site;

        public ElasticsearchTests(ElasticsearchSite site)
        {
            _site = site;
            // A shop's own product definition: a user-defined field faceted on, and price ranges of one price group.
            var definition = _products.Definition;
            // These entries are set by key in every test's constructor, so each run overwrites the
            // same entries instead of adding new ones.
            definition.Fields["Colour"] = IndexOptions.None;
            definition.Facets["Colour"] = new FacetOptions { FacetFieldType = typeof(string) };
            // There are two ranges over the EUR unit price. The results label them 0.0-50.0 and
            // 50.0-150.0, and those labels are also the values a facet filter takes.
            definition.Facets["UnitPrices.EUR"] = new FacetOptions { FacetFieldType = typeof(decimal), Ranges = new List<Range> { new Range("0 - 50"), new Range("50 - 150") } };
        }

        private IIndexWriter Writer()
        {
            // Each call resolves a writer for the product index through the search provider and
            // sets its culture to en-US before use.
            var writer = (IndexWriter)ObjectFactory.Instance.Resolve<SearchProvider>().GetWriter((Search.NonGeneric.IIndex)_products);
            writer.Culture = English;
            return writer;
        }

        private static Product Product(string name, string displayName, string colour, decimal price, Guid category)
        {
            var product = new Product
            {
                Guid = Guid.NewGuid(), Sku = name, Name = name, DisplayName = displayName, ProductType = ProductType.Product,
                Categories = new List<Guid> { category }, UnitPrices = new Dictionary<string, decimal> { { "EUR", price } }
            };
            // Colour is written through the product's indexer as a user-defined field, the one the
            // definition names.
            product["Colour"] = colour;
            return product;
        }

        [Fact]
        public void A_product_written_through_the_indexers_writer_is_found_and_one_deleted_is_gone()
        {
            var category = Guid.NewGuid();
            var kept = Product("ES-Keep", "Kept", "Red", 10m, category);
            var removed = Product("ES-Remove", "Removed", "Red", 10m, category);
            Writer().UpdateBatch(new[] { kept, removed });

            // The delete is its own batch after the update, so the test sees a written product
            // removed, not one never written.
            Writer().DeleteBatch(new[] { removed });

            // Filtering on the new category leaves out products other tests wrote to the same
            // index.
            var found = _products.Find(English).Where(p => p.Categories.Contains(category)).ToList();
            Assert.Equal(new[] { "ES-Keep" }, found.Select(p => p.Sku));
            // The EUR price and the user-defined Colour come back as they were written.
            Assert.Equal(10m, found.Single().UnitPrices["EUR"]);
            Assert.Equal("Red", found.Single()["Colour"]);
        }

        private Guid FourProducts()
        {
            var category = Guid.NewGuid();
            Writer().UpdateBatch(new[]
            {
                Product("ES-Red-Shirt", "Red summer shirt", "Red", 20m, category),
                Product("ES-Blue-Shirt", "Blue summer shirt", "Blue", 80m, category),
                Product("ES-Red-Shirt-2", "Red winter shirt", "Red", 100m, category),
                Product("ES-Sock", "Red sock", "Red", 5m, category),
            });
            return category;
        }

        private static IEnumerable<string> Counts(FacetResultSet<Product> result, string facet)
        {
            // Each facet value becomes its value and count, in the order the result gives. Single
            // throws if the facet is missing or appears twice.
            return result.Facets.Single(f => f.Name == facet).FacetValues.Select(v => v.Value + " " + v.Count);
        }

        [Fact]
        public void A_full_text_search_finds_products_by_the_start_of_a_word_and_the_catalog_library_facets_them_by_colour_and_price_range()
        {
            var category = FourProducts();

            // "summer shi" matches by word starts: both summer shirts, but not the winter shirt or
            // the sock.
            var found = _products.Find(English).Where(p => p.Categories.Contains(category) && p.DisplayName == Match.FullText("summer shi")).ToList();
            // An empty FacetDictionary filters nothing, so all four products of the category are
            // counted.
            var faceted = ((CatalogLibrary)ObjectFactory.Instance.Resolve<ICatalogLibrary>()).GetProducts(category, new FacetDictionary());

            Assert.Equal(new[] { "ES-Blue-Shirt", "ES-Red-Shirt" }, found.Select(p => p.Sku).OrderBy(x => x));
            Assert.Equal(4u, faceted.TotalCount);
            // Worked: Red at 20, 100 and 5 gives Red 3, and Blue at 80 gives Blue 1. Prices 20 and
            // 5 fall in 0-50, and 80 and 100 in 50-150.
            Assert.Equal(new[] { "Red 3", "Blue 1" }, Counts(faceted, "Colour"));
            Assert.Equal(new[] { "0.0-50.0 2", "50.0-150.0 2" }, Counts(faceted, "UnitPrices.EUR"));
        }

        [Fact]
        public void A_chosen_facet_value_narrows_the_results_and_the_other_facets_but_not_its_own_facet()
        {
            var category = FourProducts();

            var red = ((CatalogLibrary)ObjectFactory.Instance.Resolve<ICatalogLibrary>()).GetProducts(category, new FacetDictionary { { "Colour", new[] { "Red" } } });
            var redAndDear = ((CatalogLibrary)ObjectFactory.Instance.Resolve<ICatalogLibrary>()).GetProducts(category, new FacetDictionary { { "Colour", new[] { "Red" } }, { "UnitPrices.EUR", new[] { "50.0-150.0" } } });

            Assert.Equal(new[] { "ES-Red-Shirt", "ES-Red-Shirt-2", "ES-Sock" }, red.Select(p => p.Sku).OrderBy(x => x));
            Assert.Equal(new[] { "Red 3", "Blue 1" }, Counts(red, "Colour"));
            // With Red chosen, its own Colour facet still counts Blue. The price facet counts only
            // red prices: 20 and 5 in 0-50, and 100 in 50-150.
            Assert.Equal(new[] { "0.0-50.0 2", "50.0-150.0 1" }, Counts(red, "UnitPrices.EUR"));
            Assert.Equal(new[] { "ES-Red-Shirt-2" }, redAndDear.Select(p => p.Sku));
            // With the range also chosen, Colour counts the 50-150 products, Blue at 80 and Red at
            // 100. ES-Red-Shirt-2 at 100 is the only red one there.
            Assert.Equal(new[] { "Blue 1", "Red 1" }, Counts(redAndDear, "Colour"));
        }

        [Fact]
        public void A_facet_the_definition_does_not_know_or_a_price_value_that_is_no_range_is_refused()
        {
            var catalogLibrary = ((CatalogLibrary)ObjectFactory.Instance.Resolve<ICatalogLibrary>());

            // Size is not among the definition's facets, and "cheap" is no range of
            // UnitPrices.EUR. Both throw for an empty new category, so the refusal does not depend
            // on products.
            Assert.Throws<NotSupportedException>(() => catalogLibrary.GetProducts(Guid.NewGuid(), new FacetDictionary { { "Size", new[] { "XL" } } }));
            Assert.Throws<NotSupportedException>(() => catalogLibrary.GetProducts(Guid.NewGuid(), new FacetDictionary { { "UnitPrices.EUR", new[] { "cheap" } } }));
        }

        [Fact]
        public void Suggestions_are_the_names_of_the_products_whose_names_start_with_the_partial_term()
        {
            var category = Guid.NewGuid();
            Writer().UpdateBatch(new[] { Product("Suggested lamp", "Lamp", "Red", 1m, category), Product("Suggested table", "Table", "Red", 1m, category), Product("Chair", "Chair", "Red", 1m, category) });

            // Matching ignores case, so the lower-case term finds the capitalised name. "la" must
            // start a word, which leaves out Suggested table and Chair.
            var suggestions = _products.Find(English).ToSuggestions("Name", "suggested la").Suggestions;

            Assert.Equal(new[] { "Suggested lamp" }, suggestions);
        }
    }
}
