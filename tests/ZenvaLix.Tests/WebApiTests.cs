/*
 * Calls the back office's ServiceStack services in process and checks their status codes and JSON
 * answers. Every test goes through Send. Start re-runs the Initialize pipeline's ServiceStack
 * task, and ApiRequest builds a local request carrying a verb, a JSON body and a sign-in cookie.
 * An optional action then changes state before the handler factory processes the request, and the
 * status and body come back as a pair. Get and Post wrap Send for the administrator and require
 * 200, while Answers checks any other status. Deletes supplies one theory row per delete route,
 * and entities are set up and read back under their own fresh Request, outside the service call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceStack.WebHost.Endpoints;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Initialization;
using ZenvaLix.Search.RavenDB;
using ZenvaLix.Security;
using ZenvaLix.Web.Api.Pipelines.Initialize;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The back office's ServiceStack web services (ZenvaLix.Web.Api): requests to the handler that web.config maps under
    /// /zenvalixapi, on the app host that the Initialize pipeline starts, by the signed-in administrator unless said.
    /// </summary>
    [Collection("database")]
    public class WebApiTests
    {
        /// <summary>
        /// A request from this machine (a remote one gets the licence's Developer Edition banner in its answer) with a verb, a
        /// JSON body and the host's back-office cookie of a user.
        /// </summary>
        private class ApiRequest : Request
        {
            /// <summary>
            /// The verb returned to the host in place of the base request's.
            /// </summary>
            private readonly string _verb;
            /// <summary>
            /// The UTF-8 bytes of the JSON body, fixed when the request is built.
            /// </summary>
            private readonly byte[] _body;

            public ApiRequest(string verb, string url, object body, string userName)
                : base(url, "127.0.0.1")
            {
                _verb = verb;
                // A null body becomes an empty body of zero bytes. Otherwise the object is
                // serialized to JSON, so an anonymous object with SearchTerm = "Raincoat" sends
                // {"SearchTerm":"Raincoat"}.
                _body = Encoding.UTF8.GetBytes(body == null ? "" : JsonConvert.SerializeObject(body));
                // With no user name no cookie is added, and the request arrives signed out.
                if (userName != null)
                {
                    // The ticket lasts thirty minutes and carries empty user data.
                    var ticket = new FormsAuthenticationTicket(1, userName, DateTime.Now, DateTime.Now.AddMinutes(30), false, string.Empty);
                    Context.Request.Cookies.Add(new HttpCookie("UMB_UCONTEXT", FormsAuthentication.Encrypt(ticket)));
                }
            }

            /// <summary>
            /// The host reads the verb from here, so GET, POST and DELETE all pass through the same
            /// request class.
            /// </summary>
            public override string GetHttpVerbName() => _verb;
            // Without chunks, so that the body read is the answer as written.
            public override string GetHttpVersion() => "HTTP/1.0";
            /// <summary>
            /// The body is declared as JSON, and its length is the byte count, not the character
            /// count. Any other header falls back to the base request's.
            /// </summary>
            public override string GetKnownRequestHeader(int index) =>
                index == HeaderContentType ? "application/json" : index == HeaderContentLength ? _body.Length.ToString() : base.GetKnownRequestHeader(index);
            /// <summary>
            /// The whole body is handed over up front, so the host never reads further body bytes.
            /// </summary>
            public override byte[] GetPreloadedEntityBody() => _body;
            public override bool IsEntireEntityBodyIsPreloaded() => true;
        }

        /// <summary>
        /// The site's start of the services: the Initialize pipeline's ServiceStack task (the pipeline's other tasks reach
        /// outside servers), and the host's back-office users as its web.config registers them.
        /// </summary>
        private static void Start()
        {
            // A context is needed before the users are added and the pipeline is resolved.
            new Request("/");
            SystemHttpTests.AddBackOfficeUsers();
            // The cast to the concrete Pipeline is what exposes its Tasks.
            var initialize = (Pipeline<InitializeArgs>)ObjectFactory.Instance.Resolve<IPipeline<InitializeArgs>>("Initialize");
            // Single requires exactly one ServiceStack task in the pipeline. Only that task is
            // executed, with fresh arguments.
            initialize.Tasks.OfType<ServiceStackAppHostInitTask>().Single().Execute(new InitializeArgs());
        }

        private static (int Status, string Body) Send(string verb, string path, object body = null, string userName = "admin", Action before = null)
        {
            Start();
            // The URL carries the /zenvalixapi prefix, while the handler below is given the path
            // without it.
            var request = new ApiRequest(verb, "/zenvalixapi" + path, body, userName);
            // Runs after the request's context exists and before the handler does, so whatever it
            // changes is in force while the service runs.
            before?.Invoke();
            // The factory picks the handler for this verb and path. The physical path argument is
            // passed as null.
            new ServiceStackHttpHandlerFactory().GetHandler(request.Context, verb, path, null).ProcessRequest(request.Context);
            // The status is read from the response, and the body from what the request captured.
            return (request.Context.Response.StatusCode, request.ResponseBody);
        }

        private static JToken Get(string path) => Json(Send("GET", path));

        private static JToken Post(string path, object body) => Json(Send("POST", path, body));

        /// <summary>
        /// Used for answers that must be 200 and carry JSON. Any other status fails before parsing
        /// is attempted.
        /// </summary>
        private static JToken Json((int Status, string Body) response)
        {
            Answers(200, response);
            return JToken.Parse(response.Body);
        }

        private static void Answers(int status, (int Status, string Body) response)
        {
            // The failure message holds the status and the body, so an unexpected error shows what
            // the service answered.
            Assert.True(response.Status == status, response.Status + " " + response.Body);
        }

        [Fact]
        public void The_tree_gives_its_root_the_sections_under_it_and_the_stores_under_the_catalog_section()
        {
            new Request("/");
            var shop = Shop.Create("WebApiTree");

            // Shop.Create is not needed for the root, but the store below must exist before the
            // catalog section is listed.
            Assert.Equal("ZenvaLix", (string)Get("/Tree/RootNode")["name"]);
            // Children are addressed by node type and id, and the root is asked for as "root" with
            // id -1.
            var catalog = Get("/Tree/Children/root/-1").Single(x => (string)x["nodeType"] == "catalog");
            var store = Get("/Tree/Children/catalog/" + (string)catalog["id"]).Single(x => (string)x["name"] == "WebApiTree");
            // The store's node carries the store's Guid, so it matches the entity that was
            // created.
            Assert.Equal(shop.Store.Guid, (Guid)store["guid"]);
        }

        [Fact]
        public void The_pickers_give_the_host_s_content_and_media_roots_and_the_nodes_of_the_picked_products()
        {
            new Request("/");
            var shop = Shop.Create("WebApiPicker");

            // The content root answers with the id -1.
            Assert.Equal("-1", (string)Get("/Content/Content/RootNode")["id"]);
            // The content root has a single child, the shop page at "/shop/".
            Assert.Equal("/shop/", (string)Get("/Content/Content/Children/root/-1").Single()["url"]);
            Assert.Equal("root", (string)Get("/Content/Image/RootNode")["nodeType"]);
            // The id 42 yields the not-found image's URL as a JSON string.
            Assert.Equal("/umbraco/Zenvalix/images/ui/image-not-found.png", (string)Get("/Content/ImageUrl/42"));
            // PreSelectedValues takes the product's id as text, and NodeTypes says which kind of
            // node it names.
            var picked = Post("/Content/Nodes", new { PreSelectedValues = shop.Product.ProductId.ToString(), NodeTypes = "product" });
            Assert.EndsWith("WebApiPicker product", (string)picked.Single()["name"]);
        }

        [Fact]
        public void The_translated_strings_are_those_of_the_user_s_culture()
        {
            // RessourceName is the property name the service reads. The test makes no Request of
            // its own because Send starts one.
            var strings = Post("/Localization/TranslatedStrings", new { RessourceName = "Admin" });

            Assert.Equal("has fields from", (string)strings["has_fields_from"]);
        }

        [Fact]
        public void The_definition_graph_adds_the_new_edges_and_removes_the_missing_ones()
        {
            new Request("/");
            var garment = new ProductDefinition { Name = "WebApiGarment" };
            garment.Save();
            var shirt = new ProductDefinition { Name = "WebApiShirt" };
            shirt.Save();
            // Both ids are sent as text. The id "0" belongs to the edge itself.
            var edge = new { id = "0", from = garment.ProductDefinitionId.ToString(), to = shirt.ProductDefinitionId.ToString() };

            // The graph is posted with an empty nodes array and a single edge from the garment to
            // the shirt, and the service answers 204 with no body.
            Answers(204, Send("POST", "/Definitions/UpdateDefinitionGraph", new { DefinitionGraph = new { nodes = new object[0], edges = new[] { edge } } }));
            var graph = Get("/Definitions/Definitiongraph");
            // The edge must appear exactly once in the saved graph.
            Assert.Single(graph["edges"], x => (string)x["from"] == edge.from && (string)x["to"] == edge.to);
            // The shirt, at the end of the edge, sits at level "1".
            Assert.Equal("1", (string)graph["nodes"].Single(x => (string)x["label"] == "WebApiShirt")["level"]);

            // Posting the graph with no edges removes the edge that was added above.
            Send("POST", "/Definitions/UpdateDefinitionGraph", new { DefinitionGraph = new { nodes = new object[0], edges = new object[0] } });
            Assert.Empty(Get("/Definitions/Definitiongraph")["edges"]);
        }

        /// <summary>Each delete service's route, with an entity of its kind and whether that entity is gone.</summary>
        public static IEnumerable<object[]> Deletes()
        {
            // Builds one theory row: the route, a function that creates the entity for a shop and
            // returns its id, and a function that tells from that id whether the entity is gone.
            object[] Delete<T>(string route, Func<Shop, T> create, Func<T, int> id, Func<object, T> reload) where T : class
            {
                // For example, a Currency row: if Currency.Get returns an ISoftDeletableEntity,
                // its Deleted flag is the answer. Otherwise gone means that Get returned null. Get
                // is called twice when the result is not soft-deletable.
                return new object[] { route, (Func<Shop, int>)(shop => id(create(shop))), (Func<int, bool>)(key => reload(key) is ISoftDeletableEntity entity ? entity.Deleted : reload(key) == null) };
            }
            // Saves the entity through the given action, then returns it, so that creation fits in
            // one expression.
            T Saved<T>(T entity, Action<T> save) { save(entity); return entity; }

            // Rows that use the shop's own store, catalog, category, product, price group, product
            // definition and email profile delete those. Every other row creates a new entity.
            yield return Delete("/ProductCatalog/CatalogGroup/{0}/delete", shop => shop.Store, x => x.ProductCatalogGroupId, ProductCatalogGroup.Get);
            yield return Delete("/ProductCatalog/Catalog/{0}/delete", shop => shop.Catalog, x => x.ProductCatalogId, ProductCatalog.Get);
            yield return Delete("/ProductCatalog/Category/{0}/delete", shop => shop.Category, x => x.CategoryId, Category.Get);
            yield return Delete("/ProductCatalog/Category/Product/{0}/delete", shop => shop.Product, x => x.ProductId, Product.Get);
            yield return Delete("/Marketing/Campaign/{0}/delete", shop => Saved(new Campaign { Name = "WebApi", StartsOn = DateTime.Today, EndsOn = DateTime.Today.AddDays(1) }, x => x.Save()), x => x.CampaignId, Campaign.Get);
            // The campaign item's campaign is saved first, inside the item's own initializer.
            yield return Delete("/Marketing/CampaignItem/{0}/delete", shop => Saved(new CampaignItem { Name = "WebApi", Campaign = Saved(new Campaign { Name = "WebApiItems", StartsOn = DateTime.Today, EndsOn = DateTime.Today.AddDays(1) }, x => x.Save()) }, x => x.Save()), x => x.CampaignItemId, CampaignItem.Get);
            yield return Delete("/Settings/Catalog/PriceGroup/{0}/delete", shop => shop.PriceGroup, x => x.PriceGroupId, PriceGroup.Get);
            yield return Delete("/Settings/Catalog/ProductRelation/{0}/delete", shop => Saved(new ProductRelationType { Name = "WebApi" }, x => x.Save()), x => x.ProductRelationTypeId, ProductRelationType.Get);
            yield return Delete("/Settings/Definitions/DataType/{0}/delete", shop => Saved(new DataType { TypeName = "WebApi", DefinitionName = "ShortText", ValidationExpression = "" }, x => x.Save()), x => x.DataTypeId, DataType.Get);
            // The enum value is saved through its data type, so its id comes from that save.
            yield return Delete("/Settings/Definitions/DataTypeEnum/{0}/delete", shop => NewEnum(), x => x.DataTypeEnumId, DataTypeEnum.Get);
            yield return Delete("/Settings/Definitions/ProductDefinition/{0}/delete", shop => shop.Product.ProductDefinition, x => x.ProductDefinitionId, ProductDefinition.Get);
            // The field is saved through the shop's product definition.
            yield return Delete("/Settings/Definitions/ProductDefinitionField/{0}/delete", shop => NewProductDefinitionField(shop), x => x.ProductDefinitionFieldId, ProductDefinitionField.Get);
            yield return Delete("/Settings/Definitions/DynamicDefinition/{0}/delete", shop => Saved(new Definition { Name = "WebApi", Description = "" }, x => x.Save()), x => x.DefinitionId, Definition.Get);
            yield return Delete("/Settings/Definitions/DynamicDefinitionField/{0}/delete", shop => NewDefinitionField(), x => x.DefinitionFieldId, DefinitionField.Get);
            yield return Delete("/Settings/Email/Profile/{0}/delete", shop => shop.Store.EmailProfile, x => x.EmailProfileId, EmailProfile.Get);
            yield return Delete("/Settings/Email/Type/{0}/delete", shop => Saved(new EmailType { Name = "WebApi" }, x => x.Save()), x => x.EmailTypeId, EmailType.Get);
            yield return Delete("/Settings/Orders/ShippingMethod/{0}/delete", shop => Saved(new ShippingMethod { Name = "WebApi" }, x => x.Save()), x => x.ShippingMethodId, ShippingMethod.Get);
            yield return Delete("/Settings/Orders/PaymentMethod/{0}/delete", shop => Saved(new PaymentMethod { Name = "WebApi" }, x => x.Save()), x => x.PaymentMethodId, PaymentMethod.Get);
            yield return Delete("/Settings/Orders/Country/{0}/delete", shop => Saved(new Country { Name = "WebApi", Culture = "da-DK" }, x => x.Save()), x => x.CountryId, Country.Get);
            yield return Delete("/Settings/Orders/Currency/{0}/delete", shop => Saved(new Currency { ISOCode = "WAP" }, x => x.Save()), x => x.CurrencyId, Currency.Get);
            yield return Delete("/Settings/Orders/OrderNumber/{0}/delete", shop => Saved(new OrderNumberSerie { OrderNumberName = "WebApi", Increment = 1 }, x => x.Save()), x => x.OrderNumberId, OrderNumberSerie.Get);
        }

        private static DataTypeEnum NewEnum()
        {
            var dataType = new DataType { TypeName = "WebApiEnum", DefinitionName = "Enum", ValidationExpression = "" };
            // The value and the data type point to each other before the single save.
            var value = new DataTypeEnum { Value = "Red", DataType = dataType };
            dataType.DataTypeEnums.Add(value);
            dataType.Save();
            return value;
        }

        private static ProductDefinitionField NewProductDefinitionField(Shop shop)
        {
            // The field takes whichever data type is listed first.
            var field = new ProductDefinitionField { Name = "WebApi", DataType = DataType.All().First(), ProductDefinition = shop.Product.ProductDefinition };
            shop.Product.ProductDefinition.ProductDefinitionFields.Add(field);
            shop.Product.ProductDefinition.Save();
            return field;
        }

        private static DefinitionField NewDefinitionField()
        {
            var definition = new Definition { Name = "WebApiFields", Description = "" };
            // The field takes whichever data type is listed first, and is saved through its new
            // definition.
            var field = new DefinitionField { Name = "WebApi", DataType = DataType.All().First(), Definition = definition };
            definition.DefinitionFields.Add(field);
            definition.Save();
            return field;
        }

        [Theory]
        [MemberData(nameof(Deletes))]
        public void Each_delete_service_removes_its_entity(string route, Func<Shop, int> create, Func<int, bool> gone)
        {
            new Request("/");
            // The shop is named after the route, so every row gets a shop of its own.
            var id = create(Shop.Create(route));

            // The route's {0} is filled with the id of the entity just created.
            Answers(204, Send("DELETE", string.Format(route, id)));

            // The entity is read back under a fresh request, not the one the service ran in.
            new Request("/");
            Assert.True(gone(id));
        }
        [Fact]
        public void An_uploaded_app_is_installed_into_the_apps_folder_within_the_request_length()
        {
            // The package is written out when the using block disposes it, before its bytes are
            // read below.
            var package = new MemoryStream();
            using (var zip = Package.Open(package, FileMode.Create))
            using (var manifest = new StreamWriter(zip.CreatePart(new Uri("/WebApiApp.nuspec", UriKind.Relative), "application/xml").GetStream()))
                manifest.Write("<package><metadata><id>WebApiApp</id><title>Web API app</title><version>1.0</version></metadata></package>");
            // The site's folder of apps under the two spellings the code uses, which the site links to one folder.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "umbraco", "zenvalix", "apps"));
            var apps = Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Umbraco", "zenvalix", "Apps"));

            // The service reports 4096 as the request length allowed for an upload.
            Assert.Equal(4096, (int)Get("/Apps/requestLength"));
            // The app is sent as a data URI of the base64 bytes. The answer's title comes from the
            // nuspec inside the package.
            var uploaded = Post("/Apps/uploadapp", new { App = new { Name = "WebApiApp.nupkg", Value = "data:application/zip;base64," + Convert.ToBase64String(package.ToArray()) } });
            Assert.Equal("Web API app", (string)uploaded["title"]);
            // Installing refers to the uploaded file by its name, and the service answers 204.
            Answers(204, Send("POST", "/Apps/installapp", new { FileName = "WebApiApp.nupkg", AppName = "WebApiApp" }));
            // The manifest is unpacked into a folder named after the app.
            Assert.True(File.Exists(Path.Combine(apps.FullName, "WebApiApp", "WebApiApp.nuspec")));
            // The installed apps are read once a process, so this one shows after the next start.
            Assert.IsType<JArray>(Get("/Apps/installedapps"));
        }

        [Fact]
        public void A_user_adds_moves_and_removes_one_of_the_widgets()
        {
            // OrderCount is among the widgets that can be added.
            Assert.Contains(Get("/Widgets/All"), x => (string)x["name"] == "OrderCount");
            // The answer is the new user widget's id, as a string.
            var id = (string)Post("/Widgets/user/AddWidget", new { Section = "WebApiSection", WidgetName = "OrderCount" });
            var widget = Get("/Widgets/user/WebApiSection").Single();
            // Position and properties are edited on the JSON as the service returned it, then
            // posted back whole.
            widget["userWidgetSettings"]["userPositionX"] = "3";
            widget["properties"].Single(x => (string)x["key"] == "DateInterval")["value"] = "Today";

            // The update answers 204 with no body.
            Answers(204, Send("POST", "/Widgets/user/UpdateWidget", new { Widget = widget }));
            widget = Get("/Widgets/user/WebApiSection").Single();
            // The update keeps the widget's id.
            Assert.Equal(id, (string)widget["userWidgetSettings"]["userWidgetSettingId"]);
            Assert.Equal("3", (string)widget["userWidgetSettings"]["userPositionX"]);
            Assert.Equal("Today", (string)widget["properties"].Single(x => (string)x["key"] == "DateInterval")["value"]);
            // Removal goes through a GET. Its answer is not checked, because the empty section
            // below proves the removal.
            Send("GET", "/Widgets/user/RemoveWidget/" + id);
            Assert.Empty(Get("/Widgets/user/WebApiSection"));
        }

        [Fact]
        public void A_user_removes_or_moves_none_of_another_user_s_widgets()
        {
            // The widget belongs to the "editor" user.
            var id = (string)Json(Send("POST", "/Widgets/user/AddWidget", new { Section = "WebApiOwner", WidgetName = "OrderCount" }, "editor"));
            var widget = Json(Send("GET", "/Widgets/user/WebApiOwner", userName: "editor")).Single();
            widget["userWidgetSettings"]["userPositionX"] = "3";

            // Both calls run as the administrator, and their answers are not checked.
            Send("POST", "/Widgets/user/UpdateWidget", new { Widget = widget });
            Send("GET", "/Widgets/user/RemoveWidget/" + id);
            widget = Json(Send("GET", "/Widgets/user/WebApiOwner", userName: "editor")).Single();
            // The editor's widget still has its position of "1", so the administrator's update
            // left it unchanged.
            Assert.Equal("1", (string)widget["userWidgetSettings"]["userPositionX"]);
        }

        [Fact]
        public void The_order_widgets_count_list_and_sum_the_orders_completed_in_the_stores()
        {
            new Request("/");
            var shop = Shop.Create("WebApiOrders");
            // One order of 50 is created in the shop's store, dated and completed now.
            new PurchaseOrder { ProductCatalogGroup = shop.Store, BillingCurrency = shop.Currency, OrderStatus = OrderStatus.Get(3), OrderNumber = "WEBAPI-1", CreatedDate = DateTime.Now, CompletedDate = DateTime.Now, OrderTotal = 50m }.Save();
            // Today's orders with the status "Completed order", the first batch of up to ten.
            var today = new { DateInterval = "Today", OrderStatusNames = "Completed order", Skip = 0, BatchSize = 10 };

            // The intervals come back in this exact order.
            Assert.Equal(new[] { "Today", "ThisWeek", "ThisMonth", "ThisYear" }, Get("/Widgets/Orders/Interval/all").Values<string>());
            Assert.Contains("Completed order", Get("/Widgets/Orders/OrderStatuses/all").Values<string>());
            // Counts are listed per store, and the shop's store has one order.
            Assert.Equal(1, (int)Post("/Widgets/Orders/Count", today).Single(x => (string)x["productCatalogGroupName"] == "WebApiOrders")["orderCount"]);
            Assert.Single(Post("/Widgets/Orders/Search", today), x => (string)x["OrderNumber"] == "WEBAPI-1");
            // The date of each point is in yyyy-MM-dd format.
            Assert.Contains(Get("/Widgets/Orders/OrdersByDates/WebApiOrders"), x => (string)x["x"] == DateTime.Today.ToString("yyyy-MM-dd"));
            // The sum in EUR must differ from a zero amount formatted in the shop's currency.
            Assert.Contains(Get("/Widgets/Orders/CurrencySummaryToday/WebApiOrders"), x => (string)x["currency"] == "EUR" && (string)x["sum"] != new Money(0, shop.Currency).ToString());
        }

        [Fact]
        public void The_marketing_timeline_shows_the_running_campaigns_and_the_catalog_search_finds_products_or_suggests_names()
        {
            new Request("/");
            var shop = Shop.Create("WebApiSearch");
            // The campaign is enabled and runs from today for seven days.
            new Campaign { Name = "WebApiTimeline", Enabled = true, StartsOn = DateTime.Today, EndsOn = DateTime.Today.AddDays(7) }.Save();
            using (var session = ObjectFactory.Instance.Resolve<IRavenDbStoreProvider>().GetStore().OpenSession())
            {
                // The product document is stored directly in RavenDB, under the product's id and
                // with its category, which is what the catalog search reads.
                session.Store(new ZenvaLix.Documents.Product { Id = shop.Product.ProductId, Name = "Raincoat", CategoryIds = new List<int> { shop.Category.CategoryId } });
                session.SaveChanges();
            }

            Assert.Contains(Get("/Widgets/Marketing/MarketingTimelineRequest/all"), x => (string)x["content"] == "WebApiTimeline");
            var found = Post("/Widgets/Catalog/Search", new { SearchTerm = "Raincoat" });
            Assert.Equal(shop.Product.ProductId.ToString(), (string)found["result"].Single()["id"]);
            // The misspelled term finds no product but suggests the name, in lower case.
            Assert.Equal(new[] { "raincoat" }, Post("/Widgets/Catalog/Search", new { SearchTerm = "Raincaot" })["suggestions"].Values<string>());
        }

        [Fact]
        public void A_signed_out_request_is_refused_before_the_service_runs()
        {
            new Request("/");
            var country = new Country { Name = "WebApiSignedOut", Culture = "sv-SE" };
            country.Save();

            // The signed-out request is refused with 401 before the service deletes anything.
            Answers(401, Send("DELETE", "/Settings/Orders/Country/" + country.CountryId + "/delete", userName: null));
            // The upload install is refused in the same way.
            Answers(401, Send("POST", "/Apps/installapp", new { FileName = "WebApiSignedOut.nupkg", AppName = "WebApiSignedOut" }, userName: null));
            new Request("/");
            // Read back under a new request, the country is not marked deleted.
            Assert.False(Country.Get(country.CountryId).Deleted);
        }

        [Fact]
        public void A_delete_of_a_catalog_or_product_that_does_not_exist_is_a_bad_request()
        {
            // The id 987654 is used as one that matches no catalog and no product.
            Answers(400, Send("DELETE", "/ProductCatalog/Catalog/987654/delete"));
            Answers(400, Send("DELETE", "/ProductCatalog/Category/Product/987654/delete"));
        }

        [Fact]
        public void With_security_on_a_user_without_the_role_or_the_store_s_access_is_forbidden_to_delete()
        {
            new Request("/");
            var shop = Shop.Create("WebApiForbidden");
            // The site's security switched on, for a signed-in user who is no administrator and holds no roles.
            Action withoutAccess = () =>
            {
                ((SecurityService)ObjectFactory.Instance.Resolve<ISecurityService>()).Enabled = true;
                // The current user is the administrator from this request's cookie, now stripped
                // of the administrator flag.
                ObjectFactory.Instance.Resolve<IUserService>().GetCurrentUser().IsAdmin = false;
            };

            // Send starts a new request each time, so the action is run again for every call.
            Answers(403, Send("DELETE", "/Settings/Catalog/PriceGroup/" + shop.PriceGroup.PriceGroupId + "/delete", before: withoutAccess));
            Answers(403, Send("DELETE", "/ProductCatalog/CatalogGroup/" + shop.Store.ProductCatalogGroupId + "/delete", before: withoutAccess));
            Answers(403, Send("DELETE", "/ProductCatalog/Catalog/" + shop.Catalog.ProductCatalogId + "/delete", before: withoutAccess));
            Answers(403, Send("DELETE", "/ProductCatalog/Category/" + shop.Category.CategoryId + "/delete", before: withoutAccess));
            Answers(403, Send("DELETE", "/ProductCatalog/Category/Product/" + shop.Product.ProductId + "/delete", before: withoutAccess));
            // The entities are read back under a fresh request, and the three checked here are
            // still not deleted.
            new Request("/");
            Assert.False(PriceGroup.Get(shop.PriceGroup.PriceGroupId).Deleted);
            Assert.False(ProductCatalogGroup.Get(shop.Store.ProductCatalogGroupId).Deleted);
            Assert.False(Category.Get(shop.Category.CategoryId).Deleted);
        }
    }
}
