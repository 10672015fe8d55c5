/*
 * Tests the back-office web API by sending HTTP requests through an in-memory HttpServer rather
 * than a network. Each call to Send builds a new HttpConfiguration that uses the assemblies loaded
 * in the app domain and maps their attribute routes. It also opens a request, registers the
 * back-office users' membership provider once and, for a named user, opens a request carrying a
 * forms ticket cookie. The tests save data through the entities and then check status codes, JSON
 * bodies and the X-total-count header.
 */
using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Security;
using ZenvaLix.EntitiesV2;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The back office web API (ZenvaLix.SystemHttp) in process: attribute routes mapped as the Initialize pipeline maps them
    /// on the site's GlobalConfiguration, over the assemblies the host hands Web API (here the loaded ones; on the site
    /// BuildManager's, which lists none outside a host).
    /// </summary>
    [Collection("database")]
    public class SystemHttpTests
    {
        /// <summary>A request to the site with the back-office cookie that the host's sign-in page gives a user.</summary>
        private class SignedInRequest : Request
        {
            private readonly string _cookie;

            public SignedInRequest(string userName)
                : base("/")
            {
                // Ticket version 1, valid for 30 minutes, not persistent, with empty user data. It
                // is encrypted with the site's forms authentication settings.
                var ticket = new FormsAuthenticationTicket(1, userName, DateTime.Now, DateTime.Now.AddMinutes(30), false, string.Empty);
                _cookie = "UMB_UCONTEXT=" + FormsAuthentication.Encrypt(ticket);
            }

            /// <summary>
            /// Answers the cookie header with the ticket cookie and leaves every other header to
            /// the base request.
            /// </summary>
            public override string GetKnownRequestHeader(int index) => index == HeaderCookie ? _cookie : base.GetKnownRequestHeader(index);
        }

        /// <summary>
        /// The host's back-office users' membership provider, which the site's web.config registers; outside a host Mono's
        /// System.Web reads no web.config, so it is added to the providers here.
        /// </summary>
        internal static void AddBackOfficeUsers()
        {
            // Returns early if the provider is already registered, so repeated calls add it only
            // once.
            if (Membership.Providers["UsersMembershipProvider"] != null)
                return;
            var provider = new umbraco.providers.UsersMembershipProvider();
            provider.Initialize("UsersMembershipProvider", new NameValueCollection());
            // The provider collection is read-only once set up. Its private readOnly field is
            // cleared for the Add and then set again.
            var readOnly = typeof(ProviderCollection).GetField("readOnly", BindingFlags.NonPublic | BindingFlags.Instance);
            readOnly.SetValue(Membership.Providers, false);
            Membership.Providers.Add(provider);
            readOnly.SetValue(Membership.Providers, true);
        }

        /// <summary>A GET to the site's web API, by the signed-in back-office user when there is one.</summary>
        internal static HttpResponseMessage Get(string url, string userName = null) => Send(HttpMethod.Get, url, userName);

        /// <summary>A request to the site's web API with a JSON body when there is one.</summary>
        internal static HttpResponseMessage Send(HttpMethod method, string url, string userName = null, string json = null)
        {
            // A plain request first. For a named user, the request carrying the cookie follows.
            new Request("/");
            AddBackOfficeUsers();
            if (userName != null)
                new SignedInRequest(userName);
            var configuration = new HttpConfiguration();
            // DefaultAssembliesResolver gives Web API the app domain's loaded assemblies, where
            // the controllers' attribute routes are found.
            configuration.Services.Replace(typeof(IAssembliesResolver), new DefaultAssembliesResolver());
            // Error details are always included, so a failing call shows the exception in its
            // response body.
            configuration.MapHttpAttributeRoutes(); configuration.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            configuration.EnsureInitialized();
            // The client sends straight into the HttpServer, and the response is awaited
            // synchronously through Result.
            using (var client = new HttpClient(new HttpServer(configuration)))
                return client.SendAsync(new HttpRequestMessage(method, "http://shop.example" + url)
                {
                    Content = json == null ? null : new StringContent(json, Encoding.UTF8, "application/json")
                }).Result;
        }

        [Fact]
        public void A_signed_in_user_finds_currencies_by_their_code_with_their_total_count()
        {
            new Request("/");
            // The SEK currency is reused if it exists, so reruns keep a single one.
            var krona = Currency.SingleOrDefault(x => x.ISOCode == "SEK") ?? new Currency { ISOCode = "SEK" };
            krona.Save();

            var response = Get("/Zenvalixapi/v2/currencies?searchTerm=se&limit=5", "admin");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var currency = JArray.Parse(response.Content.ReadAsStringAsync().Result).Single();
            Assert.Equal(krona.Guid, (Guid)currency["guid"]);
            Assert.Equal("SEK", (string)currency["currencyIsoCode"]);
            // Only SEK matches "se", so the total count is 1.
            Assert.Equal("1", response.Headers.GetValues("X-total-count").Single());
        }

        [Fact]
        public void A_store_made_through_the_web_api_reads_back_with_an_order_number_series()
        {
            new Request("/");
            // A currency and an e-mail profile for the new store's defaults, in a store with a catalog.
            Shop.Create("Web API");
            // An order number series for the store created through the API to read back.
            new OrderNumberSerie { OrderNumberName = "Web API store" }.Save();

            var created = JObject.Parse(Send(HttpMethod.Post, "/Zenvalixapi/v2/stores", "admin", "{\"Name\":\"Web API store\"}").Content.ReadAsStringAsync().Result);
            var response = Get("/Zenvalixapi/v2/stores/" + created["guid"] + "/en-US", "admin");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The store comes back with the first order number series that is not deleted.
            Assert.Equal(OrderNumberSerie.FirstOrDefault(x => !x.Deleted).Guid, (Guid)JObject.Parse(response.Content.ReadAsStringAsync().Result)["orderNumberSeries"]["id"]);
        }

        [Fact]
        public void An_api_access_patch_refused_for_a_store_name_in_use_saves_no_secret()
        {
            new Request("/");
            var shop = Shop.Create("Web API secret");
            // A second store that already has the name the patch asks for.
            new ProductCatalogGroup { Name = "Web API secret", Currency = shop.Currency, EmailProfile = shop.Store.EmailProfile }.Save();

            var response = Send(new HttpMethod("PATCH"), "/Zenvalixapi/v2/settings/api-access/" + shop.Store.Guid + "/en-US", "admin",
                "{\"name\":{\"value\":\"Web API secret\"},\"secret\":{\"value\":\"Web API refused secret\"}}");

            // The rename is refused with 400, and the secret in the same patch is not saved
            // either.
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            new Request("/");
            Assert.False(ProductCatalogGroup.Exists(x => x.Secret == "Web API refused secret"));
        }

        [Fact]
        public void A_product_search_answers_the_page_from_startAt_of_limit_rows()
        {
            new Request("/");
            Shop.Create("Web API page A");
            // A unit price (of a quantity of one), which the list shows under its price group.
            var shop = Shop.Create("Web API page B");
            shop.Product.ProductPrices.Single().MinimumQuantity = 1;
            shop.Product.Save();

            // Sorted by sku, startAt=1 with limit=1 skips the first of the two matches. The page
            // is the B shop's product, and the total count is 2.
            var response = Get("/Zenvalixapi/v2/products/en-US?searchTerm=Web%20API%20page&sort=sku&startAt=1&limit=1", "admin");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("Web API page B-1", (string)JArray.Parse(response.Content.ReadAsStringAsync().Result).Single()["sku"]["value"]);
            Assert.Equal("2", response.Headers.GetValues("X-total-count").Single());
        }

        [Fact]
        public void A_product_s_related_products_are_listed_with_their_prices()
        {
            new Request("/");
            var shop = Shop.Create("Web API related");
            var related = Shop.Create("Web API related to").Product;
            related.ProductPrices.Single().MinimumQuantity = 1;
            related.Save();
            var relationType = new ProductRelationType { Name = "Web API related" };
            relationType.Save();
            // The relation is added to the product and saved with it.
            shop.Product.AddRelatedProduct(new ProductRelation { RelatedProduct = related, ProductRelationType = relationType });
            shop.Product.Save();

            var response = Get("/Zenvalixapi/v2/products/" + shop.Product.Guid + "/related-products/en-US", "admin");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("Web API related to-1", (string)JArray.Parse(response.Content.ReadAsStringAsync().Result).Single()["sku"]["value"]);
        }

        [Fact]
        public void A_catalog_is_made_through_the_web_api_once_two_price_groups_exist()
        {
            new Request("/");
            var shop = Shop.Create("Two price groups");
            // A second price group in the shop's currency, so the store has two when the catalog
            // is posted.
            new PriceGroup { Name = "Two price groups 2", Currency = shop.Currency }.Save();

            var response = Send(HttpMethod.Post, "/Zenvalixapi/v2/catalogs", "admin", "{\"Name\":\"Second\",\"StoreGuid\":\"" + shop.Store.Guid + "\"}");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.True(ProductCatalog.Exists(x => x.Name == "Second" && x.ProductCatalogGroup == shop.Store));
        }

        [Fact]
        public void A_campaign_s_definition_carries_the_field_id_of_the_definition_editor()
        {
            new Request("/");
            var campaign = new Campaign { Name = "Web API campaign", StartsOn = DateTime.Today, EndsOn = DateTime.Today.AddDays(1) };
            campaign.Save();

            // The single campaign definition editor. Its definition guid must match the one the
            // campaign carries.
            var editors = JArray.Parse(Get("/Zenvalixapi/v2/campaigns/definitions/full", "admin").Content.ReadAsStringAsync().Result).Single();
            var response = Get("/Zenvalixapi/v2/campaigns/" + campaign.Guid + "/en-US", "admin");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal((Guid)editors["definition"]["guid"], (Guid)JObject.Parse(response.Content.ReadAsStringAsync().Result)["definition"]["guid"]);
        }

        [Fact]
        public void A_promotion_lists_adds_and_deletes_the_promo_codes_of_its_own_criteria_only()
        {
            new Request("/");
            var campaign = new Campaign { Name = "Web API codes", StartsOn = DateTime.Today, EndsOn = DateTime.Today.AddDays(1) };
            campaign.Save();
            // Makes a campaign item in the campaign with one voucher target holding one code of
            // the same name.
            VoucherTarget Voucher(string name)
            {
                var voucher = new VoucherTarget { CampaignItem = new CampaignItem { Campaign = campaign, Name = name }, Name = name };
                voucher.CampaignItem.Save();
                voucher.AddVoucherCode(new VoucherCode { Code = name, MaxUses = 1 });
                voucher.Save();
                return voucher;
            }
            var own = Voucher("Web API own code");
            var other = Voucher("Web API other code");
            // The URL always uses the own item and varies only the criterion. This lets the tests
            // address the other item's criterion through the own item.
            string Codes(VoucherTarget target) => "/Zenvalixapi/v2/promotions/" + own.CampaignItem.Guid + "/criteria/" + target.Guid + "/promocodes";
            string Code(VoucherTarget target) => "[\"" + target.VoucherCodes.Single().Guid + "\"]";

            Assert.Equal(HttpStatusCode.OK, Get(Codes(own), "admin").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get(Codes(other), "admin").StatusCode);
            // Listing, adding or deleting under a criterion of another item answers 404.
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Post, Codes(other), "admin", "[{\"Code\":\"Web API added code\",\"MaxUses\":1}]").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Delete, Codes(other), "admin", Code(other)).StatusCode);
            // Deleting the other item's code through the own criterion answers 200 but deletes
            // nothing, as the last assert shows.
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, Codes(own), "admin", Code(other)).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, Codes(own), "admin", Code(own)).StatusCode);

            new Request("/");
            Assert.False(VoucherCode.Exists(x => x.Code == "Web API own code"));
            Assert.True(VoucherCode.Exists(x => x.Code == "Web API other code"));
        }

        [Fact]
        public void The_selected_definitions_are_listed_with_the_definition_type_asked_for_as_their_node_type()
        {
            new Request("/");
            // The first definition of the Category Definitions type.
            var definition = Definition.Find(x => x.DefinitionType.Name == "Category Definitions").First();

            var response = Send(HttpMethod.Post, "/Zenvalixapi/Content/Nodes", "admin",
                "{\"PreSelectedValues\":\"" + definition.DefinitionId + "\",\"NodeTypes\":\"Category Definitions\"}");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("Category Definitions", (string)JArray.Parse(response.Content.ReadAsStringAsync().Result).Single()["nodeType"]);
        }

        [Fact]
        public void The_payment_and_audit_definitions_of_orders_carry_their_own_guids()
        {
            // Reads the guid of the single definition the definitions endpoint lists under the
            // given orders path.
            Guid Definition(string path) => (Guid)JArray.Parse(Get("/Zenvalixapi/v2/orders/" + path + "/definitions/full", "admin").Content.ReadAsStringAsync().Result).Single()["definition"]["guid"];

            Assert.NotEqual(Definition("audits"), Definition("payments"));
        }

        [Fact]
        public void The_currencies_are_refused_to_a_visitor_and_to_a_page_of_no_size()
        {
            // Without a signed-in user the answer is 401. A limit of 0 is refused with 400.
            Assert.Equal(HttpStatusCode.Unauthorized, Get("/Zenvalixapi/v2/currencies").StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, Get("/Zenvalixapi/v2/currencies?limit=0", "admin").StatusCode);
        }
    }
}
