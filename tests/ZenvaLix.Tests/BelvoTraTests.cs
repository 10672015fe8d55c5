/*
 * Tests the reporting add-on end to end. A class fixture starts a local HTTP service from a
 * python3 script on a free port with a temporary data folder. The tests run site copies whose
 * web.config points at that service. The install page stores the keys the service hands out and
 * wires up the checkout send task and the send-data handler. A checkout then pushes its order, and
 * the send-data handler pushes customers, products and orders; each is checked in the account file
 * the service writes. Other tests build orders directly in the database and compare the report
 * data source's and reporting service's figures as text rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using log4net.Appender;
using log4net.Config;
using Newtonsoft.Json.Linq;
using ZenvaLix.BelvoTra.Reporting.Entities;
using ZenvaLix.BelvoTra.Reporting.Interfaces;
using ZenvaLix.BelvoTra.Reporting.Pipelines;
using ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>The BelvoTra reporting service's replacement (stubs/BelvoTra), started on a port and with a folder of its own.</summary>
    public class BelvoTraService : IDisposable
    {
        private readonly Process _server;
        private readonly string _data = Path.Combine(Path.GetTempPath(), "zenvalix-belvotra-" + Guid.NewGuid().ToString("N"));

        public BelvoTraService()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so the script can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = Process.Start(new ProcessStartInfo("python3", $"belvotra.py --port {port} --data {_data}")
                { UseShellExecute = false, RedirectStandardError = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
            // Standard error is redirected and read asynchronously into a handler that drops each
            // line, so the script's error output is consumed and a full pipe cannot stall it.
            _server.ErrorDataReceived += (sender, e) => { };
            _server.BeginErrorReadLine();
            Uri = new Uri($"http://127.0.0.1:{port}/");
            // Status returns 0 while no HTTP response arrives at all, whereas any status code,
            // even an error one, means the service is listening. After 100 tries of 100 ms, about
            // ten seconds, the constructor gives up.
            for (var tries = 0; Status(Uri) == 0; tries++)
            {
                if (tries == 100) throw new InvalidOperationException("The BelvoTra stand-in did not start.");
                System.Threading.Thread.Sleep(100);
            }
        }

        public Uri Uri { get; }

        /// <summary>What the account holds: its orders, products and customers, each by its number, SKU or e-mail.</summary>
        public JObject Account(string key) => JObject.Parse(File.ReadAllText(Path.Combine(_data, key + ".json")));

        /// <summary>Registers the shop on the sign-up page, as a person would; gives where it sends the browser back.</summary>
        public Uri Register(string store, string callback)
        {
            // Redirects are not followed, so the Location header, where the sign-up page sends the
            // browser back, can be read from the response and returned.
            var request = (HttpWebRequest)WebRequest.Create(new Uri(Uri, "partner/landing/zenvalix?store=" + store + "&callback=" + HttpUtility.UrlEncode(callback)));
            request.Method = "POST";
            request.ContentLength = 0;
            request.AllowAutoRedirect = false;
            using (var response = (HttpWebResponse)request.GetResponse())
                return new Uri(response.Headers["Location"]);
        }

        public static int Status(Uri uri)
        {
            try
            {
                using (var response = (HttpWebResponse)WebRequest.Create(uri).GetResponse())
                    return (int)response.StatusCode;
            }
            catch (WebException e)
            {
                // A WebException that carries a response gives that response's HTTP status. One
                // without a response, such as a refused connection, gives 0.
                return e.Response == null ? 0 : (int)((HttpWebResponse)e.Response).StatusCode;
            }
        }

        public void Dispose()
        {
            // The process is killed and waited for before its data folder and every account file
            // in it are deleted.
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(_data, true);
        }
    }

    /// <summary>
    /// The BelvoTra reporting add-on: its install, the sending of the shop's data to BelvoTra (jobs on copies of the site that
    /// talk to the replacement above) and its reports, computed by their queries from the database.
    /// </summary>
    [Collection("database")]
    public class BelvoTraTests : IClassFixture<BelvoTraService>
    {
        /// <summary>
        /// A fixed moment that the report tests build their orders around, so the days in the
        /// expected rows do not depend on when the tests run.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 10, 12, 0, 0);
        /// <summary>
        /// Configured once, when the class is first used. From then on, log4net sends every message
        /// to this memory appender.
        /// </summary>
        private static readonly MemoryAppender LogOf = Logged();
        private readonly BelvoTraService _service;

        public BelvoTraTests(BelvoTraService service)
        {
            _service = service;
        }

        /// <summary>The add-on logs through log4net, which the host's start sets up: here into memory.</summary>
        private static MemoryAppender Logged()
        {
            var appender = new MemoryAppender();
            BasicConfigurator.Configure(appender);
            return appender;
        }

        /// <summary>
        /// PopAllEvents empties the appender, so each call returns only what was logged since the
        /// previous call. A bare call therefore discards earlier messages.
        /// </summary>
        private static string Log() => string.Join("\n", LogOf.PopAllEvents().Select(x => x.RenderedMessage));

        /// <summary>A copy of the site whose settings point at the BelvoTra replacement, on a database of its own with the schema.</summary>
        private SiteCopy Site(string name)
        {
            // System.Web takes this domain's configuration over unless a request comes first (see Request).
            new Request("/");
            var site = new SiteCopy(name);
            // The copy's service address is replaced by the running service's address. The
            // automatic components configuration is replaced by the absolute path of the copy's
            // own components.config.
            var webConfig = File.ReadAllText(site.Root + "web.config").Replace("http://127.0.0.1:8093/", _service.Uri.ToString())
                .Replace("\"ZenvaLixComponentsConfig\" value=\"(auto)\"", "\"ZenvaLixComponentsConfig\" value=\"" + site.Root + "umbraco/zenvalix/Configuration/components.config\"");
            File.WriteAllText(site.Root + "web.config", webConfig);
            File.Delete(site.Root + "umbraco/zenvalix/belvotra/BelvoTra.config");
            // The copy's database gets its schema from schema.sql in the test output folder.
            site.Query(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
            return site;
        }

        /// <summary>The shop registers on BelvoTra's sign-up page, which sends the browser back to the site's install page.</summary>
        private string Install(SiteCopy site, string store)
        {
            // Only the path and query of the returned address are kept, stored under the key url,
            // for InstallPage to read inside the copy.
            site["url"] = _service.Register(store, "http://shop.example/umbraco/zenvalix/belvotra/install.aspx").PathAndQuery;
            // Checking for "rror" makes both "Error" and "error" in the copy's output fail the
            // test. The returned url carries, in its query, the keys the service handed out.
            Assert.DoesNotContain("rror", site.Run(InstallPage));
            return (string)site["url"];
        }

        /// <summary>
        /// Runs inside the site copy. The install handler processes a request to the stored url,
        /// and the redirect it sets is stored as location for the test to read back.
        /// </summary>
        private static void InstallPage()
        {
            var request = new Request((string)SiteCopy.Data("url"));
            new Install().ProcessRequest(request.Context);
            AppDomain.CurrentDomain.SetData("location", request.Context.Response.RedirectLocation);
        }

        [Fact]
        public void Install_saves_the_keys_BelvoTra_gives_the_shop_adds_the_send_task_to_checkout_and_returns_to_BelvoTra()
        {
            var site = Site("belvotra_install");
            // The returned url is relative, so it is resolved against a base address before its
            // query, holding account-key and retailer-key, is parsed.
            var keys = HttpUtility.ParseQueryString(new Uri(new Uri("http://shop.example/"), Install(site, "Install")).Query);

            var settings = XDocument.Load(site.Root + "web.config").Root.Element("appSettings").Elements("add")
                .ToDictionary(x => (string)x.Attribute("key"), x => (string)x.Attribute("value"));
            Assert.Equal(keys["account-key"], settings["BelvoTra.ApiKey.Account"]);
            Assert.Equal(keys["retailer-key"], settings["BelvoTra.ApiKey.Retailer"]);
            Assert.Equal(_service.Uri.ToString(), settings["BelvoTra.AccountUrl"]);
            // The send task must be the last entry in the first array of the checkout pipeline's
            // configuration.
            var tasks = XDocument.Load(site.Root + "umbraco/zenvalix/pipelines/checkout.config").Descendants("array").First().Elements().Select(x => x.Value);
            Assert.Equal("${Checkout.SendOrderToBelvoTra}", tasks.Last());
            Assert.Contains("url=\"http://shop.example/umbraco/zenvalix/belvotra/senddatatobelvotra.ashx\"", File.ReadAllText(site.Root + "config/umbracoSettings.config"));
            var success = new Uri((string)site["location"]);
            // The install finally redirects to the service's success path for this platform, and
            // that page must answer 200.
            Assert.Equal(new Uri(_service.Uri, "install/success/zenvalix").ToString(), success.GetLeftPart(UriPartial.Path));
            Assert.Equal(200, BelvoTraService.Status(success));
        }

        private static void Checkout()
        {
            new Request("/");
            // An order number series with prefix BT-, increment 1 and current number 0 gives the
            // checkout its order number.
            var serie = new OrderNumberSerie { OrderNumberName = "BelvoTra", Prefix = "BT-", Increment = 1, CurrentNumber = 0 };
            serie.Save();
            // CheckoutTests.Basket fills a basket and returns the invoice payment method. The
            // payment is created with that method before checkout, and the resulting order number
            // is passed back through domain data.
            var library = CheckoutTests.Basket("BelvoTra", serie, out var invoice);
            library.CreatePayment(invoice.PaymentMethodId);
            AppDomain.CurrentDomain.SetData("order", library.Checkout().OrderNumber);
        }

        /// <summary>The send-data handler, once for each kind of data, as BelvoTra's page after the install calls it.</summary>
        private static void SendData()
        {
            foreach (var type in new[] { "customers", "products", "orders" })
            {
                var request = new Request("/umbraco/zenvalix/belvotra/senddatatobelvotra.ashx?type=" + type);
                new SendDataToBelvoTra().ProcessRequest(request.Context);
                var body = request.ResponseBody;
                // The response body can hold more than the JSON. Only the text from its first '{'
                // to its last '}' is kept, stored under the data type's name.
                AppDomain.CurrentDomain.SetData(type, body.Substring(body.IndexOf('{'), body.LastIndexOf('}') - body.IndexOf('{') + 1));
            }
        }

        [Fact]
        public void A_completed_checkout_sends_its_order_to_BelvoTra_and_the_send_data_handler_sends_customers_products_and_orders()
        {
            var site = Site("belvotra_send");
            var keys = HttpUtility.ParseQueryString(new Uri(new Uri("http://shop.example/"), Install(site, "Send")).Query);
            // The copy is restarted after the install has rewritten its configuration. The
            // checkout and send runs then use the restarted copy.
            site = site.Restart();

            Assert.DoesNotContain("rror", site.Run(Checkout));
            var order = (string)site["order"];
            var account = _service.Account(keys["account-key"]);
            // The checkout alone sends the order, with its grand total of 100 and its first item's
            // SKU, but no customer yet.
            Assert.Equal(100.0, (double)account["orders"][order]["GrandTotal"]);
            Assert.Equal("BelvoTra-1", (string)account["orders"][order]["OrderItems"][0]["Sku"]);
            Assert.Empty(account["customers"]);

            Assert.DoesNotContain("rror", site.Run(SendData));
            account = _service.Account(keys["account-key"]);
            // Each send reports one record sent and none remaining. The account still holds a
            // single order, keyed by its number, after the orders are sent again.
            Assert.Equal("{\"numberSent\":1,\"numberRemaining\":0}", (string)site["customers"]);
            Assert.Equal("Ann", (string)account["customers"]["BelvoTra@example.com"]["FirstName"]);
            Assert.Equal("{\"numberSent\":1,\"numberRemaining\":0}", (string)site["products"]);
            Assert.Equal("BelvoTra product", (string)account["products"]["BelvoTra-1"]["Name"]);
            Assert.Equal("{\"numberSent\":1,\"numberRemaining\":0}", (string)site["orders"]);
            Assert.Single(account["orders"]);
        }

        [Fact]
        public void Without_its_keys_the_send_task_lets_the_order_go_and_with_BelvoTra_unreachable_it_fails_with_the_code_s_messages()
        {
            new Request("/");
            // The order is completed, so it has an order number for the log messages to name.
            var order = Order(Shop.Create("Unsent"), "unsent@example.com", 10m, Day.AddYears(-1), Day.AddYears(-1));
            var task = ObjectFactory.Instance.Resolve<SendOrderToBelvoTraTask>("Checkout.SendOrderToBelvoTra");
            // Drains earlier log messages so that the next check sees only this task's messages.
            Log();

            // With no keys configured, the task logs that it is not sending and still returns
            // Success. It sets no _SentToBelvoTra marker.
            Assert.Equal(PipelineExecutionResult.Success, task.Execute(order));
            Assert.Contains("Not sending to BelvoTra - BelvoTra.ApiKey.Account and BelvoTra.ApiKey.Retailer not configured in web.config", Log());
            Assert.Null(order["_SentToBelvoTra"]);

            // With both keys set, the task attempts the send. Here it returns Error, logs the
            // failure with the order number, and again sets no marker.
            task.AccountKey = "account";
            task.RetailerKey = "retailer";
            Assert.Equal(PipelineExecutionResult.Error, task.Execute(order));
            Assert.Contains("Error sending order " + order.OrderNumber + " to BelvoTra", Log());
            Assert.Null(order["_SentToBelvoTra"]);
        }

        /// <summary>An order of the shop's store billed to the e-mail address, with its lines (SKU, variant, quantity, total).</summary>
        private static PurchaseOrder Order(Shop shop, string email, decimal total, DateTime created, DateTime? completed, params (string Sku, string Variant, int Quantity, decimal Total)[] lines)
        {
            // With no completion date the order stays an open basket, with a different status id
            // and no order number. A completed order gets the first ten characters of a new Guid
            // as its number.
            var order = new PurchaseOrder
            {
                OrderStatus = OrderStatus.Get(completed == null ? 1 : 2),
                BillingCurrency = shop.Currency,
                ProductCatalogGroup = shop.Store,
                CreatedDate = created,
                CompletedDate = completed,
                OrderTotal = total,
                OrderNumber = completed == null ? null : Guid.NewGuid().ToString("N").Substring(0, 10)
            };
            // The country is looked up by name and made only when none exists, so the orders built
            // here share one country.
            var country = Country.FirstOrDefault(x => x.Name == "BelvoTra") ?? new Country { Name = "BelvoTra", Culture = "en-GB" };
            order.BillingAddress = new OrderAddress { FirstName = "Ann", LastName = "Lee", Line1 = "Main St 1", PostalCode = "1000", City = "Leeds", Country = country, EmailAddress = email, PurchaseOrder = order };
            foreach (var line in lines)
                order.AddOrderLine(new OrderLine { Sku = line.Sku, VariantSku = line.Variant, ProductName = line.Sku, Quantity = line.Quantity, Price = line.Total / line.Quantity, Total = line.Total, VAT = 0 });
            order.Save();
            return order;
        }

        /// <summary>The customers report page as ASP.NET compiles it from belvotra/customers.aspx; its tabs' controls stand as literals.</summary>
        private class umbraco_zenvalix_belvotra_customers_aspx : Customers, IView
        {
            /// <summary>
            /// Each tab loads as a literal holding its path, which the test reads back as that
            /// section's original name.
            /// </summary>
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        /// <summary>The figures the report control's data source gives (belvotradatasource.ashx with the control's method).</summary>
        private static JArray Figures(string control, string from, string to, string currency = "EUR")
        {
            // Splitting the control's markup on double quotes leaves the quoted values at the odd
            // indexes. Index 7 is the fourth quoted value, which is taken as the data source
            // method.
            var method = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "umbraco/zenvalix/belvotra", control + ".ascx")).Split('"')[7];
            var request = new Request($"/umbraco/zenvalix/belvotra/belvotradatasource.ashx?method={method}&StartDate={from}&EndDate={to}&Currency={currency}");
            // The request gets an in-process session before the data source handles it.
            SessionStateUtility.AddHttpSessionStateToContext(request.Context, new HttpSessionStateContainer("belvotra", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            new BelvoTraDataSource().ProcessRequest(request.Context);
            var body = request.ResponseBody;
            // Only the text from the first '[' to the last ']' of the response body is parsed as
            // the figures.
            return JArray.Parse(body.Substring(body.IndexOf('['), body.LastIndexOf(']') - body.IndexOf('[') + 1));
        }

        /// <summary>
        /// Each figure becomes narrative/day/count/value. The day is the first ten characters of
        /// its date, and the value has at most two decimals, so 50.00 prints as 50.
        /// </summary>
        private static string Rows(JArray figures) => string.Join(" ", figures.Select(x => $"{x["Narrative"]}/{((string)x["Date"]["DateTime"]).Substring(0, 10)}/{x["Count"]}/{(decimal)x["Value"]:0.##}"));

        /// <summary>
        /// Produces the same text for the reporting service's aggregates, so figures from both
        /// sources can be compared against one set of expected strings.
        /// </summary>
        private static string Rows(IEnumerable<DateAggregate> figures) => string.Join(" ", figures.Select(x => $"{x.Narrative}/{x.Date:yyyy-MM-dd}/{x.Count}/{x.Value:0.##}"));

        [Fact]
        public void The_report_pages_open_on_their_report_controls_whose_figures_their_queries_compute_from_the_orders()
        {
            new Request("/");
            var shop = Shop.Create("Reports");
            // Builds two completed orders whose e-mails differ only in case, the second completed
            // a day after it was created, plus one open basket.
            Order(shop, "ann@example.com", 50m, Day, Day, ("A", null, 1, 50m));
            Order(shop, "Ann@example.com", 30m, Day, Day.AddDays(1), ("A", "RED", 2, 30m));
            Order(shop, "bo@example.com", 20m, Day.AddDays(1), null, ("B", null, 1, 20m));

            var tabs = (SectionGroup)new umbraco_zenvalix_belvotra_customers_aspx().InitializeTabView();
            Assert.Equal(new[] { "Customers_NewCustomers.ascx", "Customers_CountByCustomer.ascx", "Customers_ValueByCustomer.ascx" }, tabs.Sections.Select(x => x.OriginalName));

            // Orders are counted by completion day, so the 30 order falls on the following day.
            // The open 20 basket is absent from the order reports and appears only in the cart
            // reports.
            Assert.Equal("/2026-03-10/1/50 /2026-03-11/1/30", Rows(Figures("PurchaseOrders_ByDate", "2026-03-01", "2026-03-31")));
            Assert.Equal("New order/2026-03-10/1/50 New order/2026-03-11/1/30", Rows(Figures("PurchaseOrders_ByStatus", "2026-03-01", "2026-03-31")));
            Assert.Equal("A/2026-03-10/1/50 A(RED)/2026-03-11/1/30", Rows(Figures("Products_BestSellers", "2026-03-01", "2026-03-31")));
            // Both of Ann's orders make one customer worth 50 + 30 = 80. The value-by-customer row
            // carries no day, so it shows the minimum date.
            Assert.Equal("/2026-03-10/1/80", Rows(Figures("Customers_NewCustomers", "2026-03-01", "2026-03-31")));
            Assert.Equal("ann@example.com/0001-01-01/2/80", Rows(Figures("Customers_ValueByCustomer", "2026-03-01", "2026-03-31")));
            Assert.Equal("/2026-03-11/1/20", Rows(Figures("ShoppingCart_LeftInCart", "2026-03-01", "2026-03-31")));
            Assert.Equal("B/2026-03-11/1/20", Rows(Figures("ShoppingCart_BySku", "2026-03-01", "2026-03-31")));
        }
    
        [Fact]
        public void Order_reports_count_completed_orders_in_the_filter_s_currency_by_completion_day_both_bounds_included_and_baskets_by_creation_day()
        {
            new Request("/");
            var shop = Shop.Create("Bounds");
            var from = new DateTime(2025, 2, 1);
            var to = new DateTime(2025, 2, 28);
            // Completions exactly on either bound count. The 40 order, completed one second after
            // the end bound, is left out.
            Order(shop, "a@example.com", 10m, from, from, ("P", null, 1, 10m));
            Order(shop, "a@example.com", 20m, to, to);
            Order(shop, "a@example.com", 40m, to, to.AddSeconds(1));
            // The open basket counts in the basket reports by its creation day, the day after the
            // start.
            Order(shop, "b@example.com", 5m, from.AddDays(1), null, ("P", null, 1, 5m));
            var dollars = Order(shop, "a@example.com", 80m, from, from, ("P", null, 1, 80m));
            var dollarBasket = Order(shop, "b@example.com", 7m, from.AddDays(1), null, ("P", null, 1, 7m));
            // USD is reused or created, and two orders move to it. They then appear only under a
            // USD filter, and the EUR figures exclude them.
            var usd = Currency.SingleOrDefault(x => x.ISOCode == "USD") ?? new Currency { ISOCode = "USD" };
            usd.Save();
            dollars.BillingCurrency = dollarBasket.BillingCurrency = usd;
            dollars.Save();
            dollarBasket.Save();
            var service = ObjectFactory.Instance.Resolve<IReportingService>();
            var filter = new DateFilter { StartDate = from, EndDate = to, Currency = "EUR" };

            Assert.Equal("/2025-02-01/1/10 /2025-02-28/1/20", Rows(service.OrdersByDay(filter)));
            Assert.Equal("/2025-02-02/1/5", Rows(service.AbandonedBasketsValueByDay(filter)));
            Assert.Equal("P/2025-02-01/1/10", Rows(service.ProductsMostSold(filter)));
            Assert.Equal("P/2025-02-02/1/5", Rows(service.MostPopularProductsInCart(filter)));
            filter.Currency = "USD";
            Assert.Equal("/2025-02-01/1/80", Rows(service.OrdersByDay(filter)));
            Assert.Equal("P/2025-02-01/1/80", Rows(service.ProductsMostSold(filter)));
            Assert.Equal("P/2025-02-02/1/7", Rows(service.MostPopularProductsInCart(filter)));
        }

        [Fact]
        public void Customers_are_one_per_billing_e_mail_whatever_its_case_and_the_best_sellers_are_the_ten_SKUs_sold_for_most_named_with_their_variant()
        {
            new Request("/");
            var shop = Shop.Create("Ranks");
            var day = new DateTime(2025, 5, 5, 10, 0, 0);
            Order(shop, "Cy@example.com", 30m, day, day);
            Order(shop, "cy@example.com", 30m, day, day.AddDays(1));
            // Builds eleven one-unit lines, S1 to S11, with totals 1 to 11. Only S11 has a
            // variant, V.
            Order(shop, "di@example.com", 50m, day, day, Enumerable.Range(1, 11).Select(i => ("S" + i, i == 11 ? "V" : null, 1, (decimal)i)).ToArray());
            var service = ObjectFactory.Instance.Resolve<IReportingService>();
            var filter = new DateFilter { StartDate = day.Date, EndDate = day.AddDays(2), Currency = "EUR" };

            // Cy and cy are one customer worth 30 + 30 = 60, ranked above di's 50.
            Assert.Equal("cy@example.com/0001-01-01/2/60 di@example.com/0001-01-01/1/50", Rows(service.TopCustomersByValue(filter)));
            // All three orders were created on the filter's first day: two customers worth 30 + 30
            // + 50 = 110.
            Assert.Equal("/2025-05-05/2/110", Rows(service.CountOfCustomersByDateCreated(filter)));
            var bestSellers = service.ProductsMostSold(filter).Select(x => x.Narrative).ToList();
            // Only the ten SKUs sold for most are kept, so S1, sold for 1, drops out. S11 is named
            // with its variant, as S11(V).
            Assert.Equal(10, bestSellers.Count);
            Assert.Contains("S11(V)", bestSellers);
            Assert.DoesNotContain("S1", bestSellers);
        }
    }
}
