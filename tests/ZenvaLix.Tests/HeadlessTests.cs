/*
 * Drives the Headless REST API in-process. A static constructor points Web API at the loaded
 * assemblies and runs the Initialize pipeline's Headless and controller-cache tasks. ApiRequest
 * pushes a request built in code through ASP.NET routing to the matched handler and reads the
 * response. Helpers make a client shop with a secret and redirect URL, and run the OAuth code flow
 * (Code, then Token) for a bearer token. Others set up a store with country, shipping, payment and
 * order numbers, and a filled basket. The tests cover token exchange and refresh, reads of
 * catalogs and settings, basket edits and totals, payment and order reading, refusals and paging
 * tokens.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Routing;
using Newtonsoft.Json.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Initialization;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The Headless REST API as the site serves it: started by the site's Initialize pipeline, each request routed by ASP.NET's
    /// routing to Web API's handler on the site's configuration (over the loaded assemblies, as in SystemHttpTests).
    /// </summary>
    [Collection("database")]
    public class HeadlessTests
    {
        /// <summary>
        /// This runs once, before the first test of the class. A Request for "/" is made first, as
        /// before other site work in these tests.
        /// </summary>
        static HeadlessTests()
        {
            new Request("/");
            var configuration = GlobalConfiguration.Configuration;
            // DefaultAssembliesResolver lists the AppDomain's loaded assemblies, so the API's
            // controllers in them are found.
            configuration.Services.Replace(typeof(IAssembliesResolver), new DefaultAssembliesResolver());
            // Where another test ran the pipeline before, over the host's (here no) assemblies, its controllers and
            // attribute routes are found anew.
            configuration.Services.Replace(typeof(IHttpControllerSelector), new DefaultHttpControllerSelector(configuration));
            if (configuration.Routes.ContainsKey("MS_attributerouteWebApi"))
            {
                var attributeRoutes = configuration.Routes["MS_attributerouteWebApi"];
                // Clearing the attribute route's private _subRoutes field by reflection makes it
                // gather its sub-routes again, now with the new controller selector.
                attributeRoutes.GetType().GetField("_subRoutes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(attributeRoutes, null);
            }
            // The site's Initialize pipeline, with its tasks of the Headless API and of the Web API routes.
            var initialize = (Pipeline<InitializeArgs>)ObjectFactory.Instance.Resolve<IPipeline<InitializeArgs>>("Initialize");
            // Only these two tasks of the pipeline run, each with a new InitializeArgs.
            foreach (var task in initialize.Tasks.Where(t => t is Headless.API.Initialize || t is SystemHttp.Pipelines.Initialize.ReinitializeWebApiControllerCache))
                task.Execute(new InitializeArgs());
        }

        /// <summary>A request to the API with a method, an authorization and a body, as a JSON client sends it.</summary>
        internal class ApiRequest : Request
        {
            // The base constructor already asks for the method and headers, before this one's fields are set.
            [ThreadStatic] private static string[] _next;
            /// <summary>
            /// This is copied from _next when the constructor body runs, so a later Send on the
            /// same thread cannot change this request's values.
            /// </summary>
            private string[] _values;
            /// <summary>
            /// While the base constructor runs, _values is still null, so the values come from the
            /// thread's _next.
            /// </summary>
            private string[] Values => _values ?? _next;

            private ApiRequest(string url) : base(url) => _values = _next;

            public static ApiRequest Send(string method, string url, string authorization = null, string body = null, string contentType = "application/json")
            {
                // The array holds, in order: method, authorization, content type (null when there
                // is no body), and body.
                _next = new[] { method, authorization, body == null ? null : contentType, body };
                var request = new ApiRequest(url);
                var context = new HttpContextWrapper(request.Context);
                // The site's route table picks the handler. An unmatched URL gets 404 without
                // reaching any handler.
                var route = RouteTable.Routes.GetRouteData(context);
                if (route == null)
                    request.Context.Response.StatusCode = 404;
                else
                    ((HttpTaskAsyncHandler)route.RouteHandler.GetHttpHandler(new RequestContext(context, route))).ProcessRequestAsync(request.Context).Wait();
                // The handler's task has been waited on, so status, headers and body are final
                // when Send returns.
                return request;
            }

            public int Status => Context.Response.StatusCode;
            /// <summary>
            /// Parses the whole response body, and throws if it is not JSON.
            /// </summary>
            public JToken Json => JToken.Parse(ResponseBody);
            /// <summary>
            /// Returns null whenever there is no response body, whatever headers were set.
            /// </summary>
            public string Header(string name) => ResponseBody == null ? null : ResponseHeaders[name];

            /// <summary>
            /// The body is encoded as UTF-8, so the Content-Length below counts bytes, not
            /// characters. It is null when no body was given.
            /// </summary>
            private byte[] Body => Values[3] == null ? null : Encoding.UTF8.GetBytes(Values[3]);
            public override string GetHttpVerbName() => Values[0];
            // An HTTP/1.0 response is not chunked.
            public override string GetHttpVersion() => "HTTP/1.0";
            /// <summary>
            /// Accept is always application/json. Headers not listed here come from the base class.
            /// </summary>
            public override string GetKnownRequestHeader(int index) =>
                index == HeaderAuthorization ? Values[1]
                : index == HeaderAccept ? "application/json"
                : index == HeaderContentType ? Values[2]
                : index == HeaderContentLength && Body != null ? Body.Length.ToString()
                : base.GetKnownRequestHeader(index);
            public override byte[] GetPreloadedEntityBody() => Body;
            /// <summary>
            /// The whole body is preloaded, so ASP.NET takes it from GetPreloadedEntityBody.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() => true;
            /// <summary>
            /// A request without a body reports length 0.
            /// </summary>
            public override int GetTotalEntityBodyLength() => Body?.Length ?? 0;
            public override int GetPreloadedEntityBodyLength() => Body?.Length ?? 0;
        }

        /// <summary>
        /// This is the one redirect URL registered for every client shop. Connect and token
        /// requests must repeat it.
        /// </summary>
        private const string Callback = "https://client.example/callback";

        /// <summary>A shop whose store has the API access settings of a client: its secret and redirect URL.</summary>
        private static Shop Client(string name)
        {
            new Request("/");
            var shop = Shop.Create(name);
            // The secret comes from the shop name, so "Headless OAuth" gets "Headless
            // OAuth-secret". The redirect URL is saved with the store as its catalog.
            shop.Store.Secret = name + "-secret";
            shop.Store.AddRedirectUrl(new AuthenticationRedirectUrl { Url = Callback, ProductCatalog = shop.Store });
            shop.Store.Save();
            return shop;
        }

        /// <summary>
        /// HTTP Basic credentials use the store's Guid as user name and its secret as password. A
        /// given secret replaces the stored one, so a wrong one can be sent.
        /// </summary>
        private static string Basic(Shop shop, string secret = null) =>
            "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(shop.Store.Guid + ":" + (secret ?? shop.Store.Secret)));

        private static string Code(Shop shop)
        {
            // Asks the connect endpoint for a code with state s1. It must redirect with 302 and
            // echo s1 in the Location query, from which the code is taken.
            var connect = ApiRequest.Send("GET", $"/api/v1/oauth/connect?client_id={shop.Store.Guid}&redirect_uri={HttpUtility.UrlEncode(Callback)}&response_type=code&state=s1");
            Assert.Equal(302, connect.Status);
            Assert.Equal("s1", HttpUtility.ParseQueryString(new Uri(connect.Header("Location")).Query)["state"]);
            return HttpUtility.ParseQueryString(new Uri(connect.Header("Location")).Query)["code"];
        }

        /// <summary>
        /// Posts a form-encoded body to the token endpoint with the client's Basic credentials.
        /// </summary>
        private static ApiRequest Token(Shop shop, string form, string secret = null) =>
            ApiRequest.Send("POST", "/api/v1/oauth/token", Basic(shop, secret), form, "application/x-www-form-urlencoded");

        /// <summary>A bearer token of the shop's store, through the OAuth flow.</summary>
        internal static string Bearer(Shop shop) =>
            "Bearer " + (string)Token(shop, "grant_type=authorization_code&code=" + HttpUtility.UrlEncode(Code(shop)) + "&redirect_uri=" + HttpUtility.UrlEncode(Callback)).Json["access_token"];

        [Fact]
        public void A_client_exchanges_its_code_for_tokens_refreshes_them_and_a_wrong_secret_or_code_is_refused()
        {
            var shop = Client("Headless OAuth");

            // The code from connect is exchanged, with the same redirect URL, for an access token
            // and a refresh token.
            var tokens = Token(shop, "grant_type=authorization_code&code=" + HttpUtility.UrlEncode(Code(shop)) + "&redirect_uri=" + HttpUtility.UrlEncode(Callback));
            Assert.Equal(200, tokens.Status);
            Assert.Equal("Bearer", (string)tokens.Json["token_type"]);
            // The refresh token alone yields new tokens, and the new access token opens a
            // protected endpoint.
            var refreshed = Token(shop, "grant_type=refresh_token&refresh_token=" + tokens.Json["refresh_token"]);
            Assert.Equal(200, refreshed.Status);
            Assert.Equal(200, ApiRequest.Send("GET", "/api/v1/countries", "Bearer " + refreshed.Json["access_token"]).Status);

            // With a wrong secret the client itself is refused, as 401.
            Assert.Equal(401, Token(shop, "grant_type=authorization_code&code=" + HttpUtility.UrlEncode(Code(shop)), "wrong").Status);
            // An unknown code from a client that did authenticate gets 400 with invalid_grant, not
            // 401.
            var wrongCode = Token(shop, "grant_type=authorization_code&code=AAAA&redirect_uri=" + HttpUtility.UrlEncode(Callback));
            Assert.Equal(400, wrongCode.Status);
            Assert.Equal("invalid_grant", (string)wrongCode.Json["errors"][0]["error"]);
        }

        /// <summary>
        /// A client's shop that ships to and takes payment in one country: a shipping method at 10 and a payment method,
        /// with no fee, that completes the order through the Checkout pipeline and then sends the buyer to /paid, and the store's
        /// order number series and roles, as the back office makes them.
        /// </summary>
        private static (Shop shop, Country country, ShippingMethod shipping, PaymentMethod payment) Store(string name)
        {
            var shop = Client(name);
            // The series starts at 0 with increment 1, so the store's first order is numbered with
            // the name, a dash and 1.
            var serie = new OrderNumberSerie { OrderNumberName = name, Prefix = name + "-", Increment = 1, CurrentNumber = 0 };
            serie.Save();
            shop.Store.OrderNumberSerie = serie;
            shop.Store.Save();
            // The same country is eligible for shipping and for payment, and it is the country of
            // every address sent.
            var country = new Country { Name = name, Culture = "da-DK" };
            country.Save();
            var shipping = new ShippingMethod { Name = name, ServiceName = "SinglePriceService" };
            shipping.EligibleCountries.Add(country);
            shipping.EligibleProductCatalogGroups.Add(shop.Store);
            // The shipping price is 10 in the shop's price group. A basket shows a shippingTotal
            // of 12.5 for it.
            shipping.ShippingMethodPrices.Add(new ShippingMethodPrice { ShippingMethod = shipping, PriceGroup = shop.PriceGroup, Price = 10m });
            shipping.Save();
            var definition = new Definition { Name = name, Description = name };
            // AcceptUrl defaults to /paid, which is where the buyer ends up after the payment.
            definition.AddDefinitionField(new DefinitionField { Name = "AcceptUrl", DefaultValue = "/paid" });
            definition.Save();
            var payment = new PaymentMethod { Name = name, Enabled = true, Pipeline = "Checkout", Definition = definition };
            payment.AddEligibleCountry(country);
            payment.EligibleProductCatalogGroups.Add(shop.Store);
            // A zero fee keeps payment out of the totals, so the order total is lines plus
            // shipping.
            payment.PaymentMethodFees.Add(new PaymentMethodFee { PaymentMethod = payment, PriceGroup = shop.PriceGroup, Fee = 0m });
            payment.Save();
            // Brings roles up to date after the new store and methods are saved.
            ObjectFactory.Instance.Resolve<Security.IEnsureRolesAreUpToDateService>().EnsureRolesAreUpToDate();
            return (shop, country, shipping, payment);
        }

        [Fact]
        public void The_catalogs_of_the_store_are_read_with_a_token_in_a_price_group()
        {
            var shop = Client("Headless Catalogs");

            // A new client shop's store in its own price group has exactly one catalog, the
            // shop's.
            var catalogs = ApiRequest.Send("GET", $"/api/v1/catalogs?priceGroupId={shop.PriceGroup.Guid}&cultureCode=en-US&maxItems=10", Bearer(shop));

            Assert.Equal(200, catalogs.Status);
            Assert.Equal(shop.Catalog.Guid, (Guid)catalogs.Json["catalogs"].Single()["id"]);
        }

        [Fact]
        public void The_countries_price_groups_shipping_and_payment_methods_of_the_store_are_read_with_a_token()
        {
            var (shop, country, shipping, payment) = Store("Headless Settings");
            var bearer = Bearer(shop);

            // Countries filtered on the store must include the store's country, and the price
            // groups are just the shop's one.
            Assert.Contains(ApiRequest.Send("GET", "/api/v1/countries?filterOnStore=true&maxItems=10", bearer).Json["countries"], c => (string)c["id"] == country.Guid.ToString());
            Assert.Equal(shop.PriceGroup.Guid, (Guid)ApiRequest.Send("GET", "/api/v1/price-groups?cultureCode=en-US&maxItems=10", bearer).Json["priceGroups"].Single()["id"]);
            // The single method for the country and price group lists a price of 10 EUR, while a
            // basket's shippingTotal for it is 12.5.
            var method = ApiRequest.Send("GET", $"/api/v1/shipping-methods?countryId={country.Guid}&priceGroupId={shop.PriceGroup.Guid}&cultureCode=en-US&maxItem=10", bearer).Json["shippingMethods"].Single();
            Assert.Equal(10m, (decimal)method["price"]["amount"]);
            Assert.Equal("EUR", (string)method["price"]["currency"]);
            Assert.Equal(payment.Guid, (Guid)ApiRequest.Send("GET", $"/api/v1/payment-methods?countryId={country.Guid}&priceGroupId={shop.PriceGroup.Guid}&cultureCode=en-US&maxItems=10", bearer).Json["paymentMethods"].Single()["id"]);
        }

        /// <summary>
        /// The same JSON address serves billing and shipping, and only countryId depends on the
        /// store.
        /// </summary>
        private static string Address(Country country) =>
            "{\"firstName\":\"Ann\",\"lastName\":\"Lee\",\"email\":\"ann@example.com\",\"line1\":\"Main St 1\",\"postalCode\":\"1000\",\"city\":\"Copenhagen\",\"countryId\":\"" + country.Guid + "\"}";

        /// <summary>A basket of the store with two of its product, a billing address and shipping.</summary>
        private static string Basket((Shop shop, Country country, ShippingMethod shipping, PaymentMethod payment) store, string bearer)
        {
            // A new basket in EUR, whose id every later call uses.
            var basketId = (string)ApiRequest.Send("POST", "/api/v1/baskets", bearer, "{\"cultureCode\":\"en-US\",\"currency\":\"EUR\"}").Json["basketId"];
            // Adds two of the shop's product in its price group and catalog. The basket test later
            // makes it three.
            var line = ApiRequest.Send("POST", $"/api/v1/baskets/{basketId}/lines", bearer,
                $"{{\"sku\":\"{store.shop.Product.Sku}\",\"quantity\":2,\"cultureCode\":\"en-US\",\"priceGroupId\":\"{store.shop.PriceGroup.Guid}\",\"productCatalogId\":\"{store.shop.Catalog.Guid}\"}}");
            Assert.Equal(200, line.Status);
            Assert.Equal(200, ApiRequest.Send("POST", $"/api/v1/baskets/{basketId}/billing-address", bearer, Address(store.country)).Status);
            // Setting shipping with the store's method and the same address adds a shippingTotal
            // to the basket.
            Assert.Equal(200, ApiRequest.Send("POST", $"/api/v1/baskets/{basketId}/shipping", bearer,
                $"{{\"cultureCode\":\"en-US\",\"priceGroupId\":\"{store.shop.PriceGroup.Guid}\",\"shippingMethodId\":\"{store.shipping.Guid}\",\"shippingAddress\":{Address(store.country)}}}").Status);
            return basketId;
        }

        [Fact]
        public void A_basket_gets_lines_properties_addresses_and_shipping_and_its_totals_from_the_Basket_pipeline()
        {
            var store = Store("Headless Baskets");
            var bearer = Bearer(store.shop);
            var basketId = Basket(store, bearer);
            var query = $"priceGroupId={store.shop.PriceGroup.Guid}&cultureCode=en-US";
            // The basket has one line, whose id the PATCH, property and DELETE calls use.
            var lineId = (string)ApiRequest.Send("GET", $"/api/v1/baskets/{basketId}", bearer).Json["orderLines"].Single()["id"];

            // The PATCH takes culture and price group in the query string, unlike the other calls,
            // which take them in the body.
            Assert.Equal(200, ApiRequest.Send("PATCH", $"/api/v1/baskets/{basketId}/lines/{lineId}?{query}", bearer, "{\"quantity\":3}").Status);
            Assert.Equal(200, ApiRequest.Send("POST", $"/api/v1/baskets/{basketId}/properties", bearer, $"{{\"key\":\"gift\",\"value\":\"yes\",\"cultureCode\":\"en-US\",\"priceGroupId\":\"{store.shop.PriceGroup.Guid}\"}}").Status);
            Assert.Equal(200, ApiRequest.Send("POST", $"/api/v1/baskets/{basketId}/lines/{lineId}/properties", bearer, $"{{\"key\":\"engraving\",\"value\":\"A\",\"cultureCode\":\"en-US\",\"priceGroupId\":\"{store.shop.PriceGroup.Guid}\"}}").Status);

            var basket = ApiRequest.Send("GET", $"/api/v1/baskets/{basketId}", bearer).Json;
            var line = basket["orderLines"].Single();
            Assert.Equal(3, (int)line["quantity"]);
            // Worked: 375 for 3 is 125 each, and 387.5 = 375 + 12.5 shipping, with no payment fee.
            Assert.Equal(375m, (decimal)line["total"]);
            Assert.Equal(12.5m, (decimal)basket["shippingTotal"]);
            Assert.Equal(387.5m, (decimal)basket["orderTotal"]);
            Assert.Equal("Copenhagen", (string)basket["billingAddress"]["city"]);
            Assert.Equal("yes", (string)basket["customProperties"].Single(p => (string)p["key"] == "gift")["value"]);
            Assert.Equal("A", (string)line["customProperties"].Single(p => (string)p["key"] == "engraving")["value"]);
            Assert.Equal(store.shop.PriceGroup.Guid, (Guid)line["priceGroupId"]);

            // DELETE carries culture and price group in a JSON body. Afterwards the basket has no
            // lines.
            Assert.Equal(200, ApiRequest.Send("DELETE", $"/api/v1/baskets/{basketId}/lines/{lineId}", bearer, $"{{\"cultureCode\":\"en-US\",\"priceGroupId\":\"{store.shop.PriceGroup.Guid}\"}}").Status);
            Assert.Empty(ApiRequest.Send("GET", $"/api/v1/baskets/{basketId}", bearer).Json["orderLines"]);
        }

        [Fact]
        public void A_payment_for_the_basket_completes_the_order_through_the_checkout_and_the_order_is_read()
        {
            var store = Store("Headless Orders");
            var bearer = Bearer(store.shop);
            var basketId = Basket(store, bearer);

            // The answer carries paymentUrl, which the buyer follows, and paymentId, which leads
            // to the order.
            var payment = ApiRequest.Send("POST", "/api/v1/payments", bearer,
                $"{{\"basketId\":\"{basketId}\",\"cultureCode\":\"en-US\",\"paymentMethodId\":\"{store.payment.Guid}\",\"priceGroupId\":\"{store.shop.PriceGroup.Guid}\"}}");
            Assert.Equal(200, payment.Status);
            // The buyer follows the payment's address, which the site's web.config hands to the payment request form.
            var paid = new Request(new Uri((string)payment.Json["paymentUrl"]).PathAndQuery);
            // Outside a host the redirect does not end the request, and the form goes on to look for a payment window,
            // which the default payment method service is not.
            Assert.Throws<InvalidOperationException>(() => new Transactions.Payments.PaymentRequestForm().ProcessRequest(paid.Context));
            // The redirect was already set before the form threw, and it points at the
            // definition's AcceptUrl, /paid.
            Assert.Equal("http://shop.example:80/paid", paid.Context.Response.RedirectLocation);

            // A new Request for "/" is made before reading entities, as elsewhere.
            new Request("/");
            var order = Payment.SingleOrDefault(x => x.Guid == (Guid)payment.Json["paymentId"]).PurchaseOrder;
            // This is the first order of the store's series, so its number is the prefix followed
            // by 1.
            Assert.Equal("Headless Orders-1", order.OrderNumber);
            var read = ApiRequest.Send("GET", $"/api/v1/orders/{order.OrderGuid}", bearer).Json;
            Assert.Equal("Headless Orders-1", (string)read["orderNumber"]);
            // Worked: 2 × 125 = 250, plus 12.5 shipping, gives 262.5.
            Assert.Equal(262.5m, (decimal)read["orderTotal"]);
        }

        [Fact]
        public void A_request_without_a_token_or_with_a_bad_or_refresh_token_is_refused_and_an_invalid_body_gets_the_validators_messages()
        {
            var shop = Client("Headless Refusals");
            var tokens = Token(shop, "grant_type=authorization_code&code=" + HttpUtility.UrlEncode(Code(shop)) + "&redirect_uri=" + HttpUtility.UrlEncode(Callback)).Json;

            // No token, an access token with a character added, and a refresh token sent as bearer
            // are each refused with 401.
            Assert.Equal(401, ApiRequest.Send("GET", "/api/v1/countries").Status);
            Assert.Equal(401, ApiRequest.Send("GET", "/api/v1/countries", "Bearer " + tokens["access_token"] + "x").Status);
            Assert.Equal(401, ApiRequest.Send("GET", "/api/v1/countries", "Bearer " + tokens["refresh_token"]).Status);

            // With no currency and an unknown culture, both validators fail, and their errors come
            // in this order.
            var basket = ApiRequest.Send("POST", "/api/v1/baskets", "Bearer " + tokens["access_token"], "{\"cultureCode\":\"no-such-culture\"}");
            Assert.Equal(400, basket.Status);
            Assert.Equal(new[] { "Error in Currency", "Error in CultureCode" }, basket.Json["errors"].Select(e => (string)e["error"]));
            // For a basket id never created, the invalid email still gets 400 with the validator's
            // message.
            var address = ApiRequest.Send("POST", $"/api/v1/baskets/{Guid.NewGuid()}/billing-address", "Bearer " + tokens["access_token"], "{\"email\":\"no mail\",\"countryId\":\"x\"}");
            Assert.Equal(400, address.Status);
            Assert.Contains("'Email' is not a valid email address.", address.Json["errors"].Select(e => (string)e["error-description"]));
        }

        [Fact]
        public void A_code_or_refresh_token_is_refused_to_another_client_a_code_to_another_redirect_url_and_an_access_token_as_refresh_token()
        {
            var shop = Client("Headless Rules");
            var other = Client("Headless other rules");
            // This code is only used in the refusals below. The tokens come from a second code, so
            // these refusals are about client and redirect URL, not reuse.
            var code = HttpUtility.UrlEncode(Code(shop));
            var tokens = Token(shop, "grant_type=authorization_code&code=" + HttpUtility.UrlEncode(Code(shop)) + "&redirect_uri=" + HttpUtility.UrlEncode(Callback)).Json;

            // The same code is refused to another client, then to its own client with another
            // redirect URL, each with its own message.
            Assert.Equal("Authenticated clientId does not match `client_id` provided in `/v1/oauth/connect` request.",
                (string)Token(other, "grant_type=authorization_code&code=" + code + "&redirect_uri=" + HttpUtility.UrlEncode(Callback)).Json["errors"][0]["error-description"]);
            Assert.Equal("Provided `redirectUrl` does not match `redirect_uri` provided in `/v1/oauth/connect` request.",
                (string)Token(shop, "grant_type=authorization_code&code=" + code + "&redirect_uri=https%3A%2F%2Fclient.example%2Fother").Json["errors"][0]["error-description"]);
            // A refresh token belongs to its client, and an access token is no refresh token. Both
            // are invalid_request.
            Assert.Equal("invalid_request", (string)Token(other, "grant_type=refresh_token&refresh_token=" + tokens["refresh_token"]).Json["errors"][0]["error"]);
            Assert.Equal("invalid_request", (string)Token(shop, "grant_type=refresh_token&refresh_token=" + tokens["access_token"]).Json["errors"][0]["error"]);
            // A redirect URL the store has not registered is refused at connect with 400 instead
            // of a 302 carrying a code.
            Assert.Equal(400, ApiRequest.Send("GET", $"/api/v1/oauth/connect?client_id={shop.Store.Guid}&redirect_uri={HttpUtility.UrlEncode("https://elsewhere.example/")}&response_type=code").Status);
        }

        [Fact]
        public void A_page_of_countries_hands_on_a_paging_token_that_is_refused_to_another_query()
        {
            var shop = Client("Headless Paging");
            // Two more countries ensure there are at least two, so a page of one has a next page.
            new Country { Name = "Headless paging 1", Culture = "da-DK" }.Save();
            new Country { Name = "Headless paging 2", Culture = "da-DK" }.Save();
            var bearer = Bearer(shop);

            var first = ApiRequest.Send("GET", "/api/v1/countries?maxItems=1", bearer).Json;
            // The paging token is passed on with the same maxItems, and the second page holds a
            // different country.
            var next = ApiRequest.Send("GET", "/api/v1/countries?maxItems=1&nextPagingToken=" + first["nextPagingToken"], bearer).Json;

            Assert.NotEqual((string)first["countries"].Single()["id"], (string)next["countries"].Single()["id"]);
            // The same token with maxItems=2 is another query, so it is refused with 400.
            var refused = ApiRequest.Send("GET", "/api/v1/countries?maxItems=2&nextPagingToken=" + first["nextPagingToken"], bearer);
            Assert.Equal(400, refused.Status);
            Assert.Equal("Paging token does not match with the current query", (string)refused.Json["errors"][0]["error-description"]);
        }
    }
}
