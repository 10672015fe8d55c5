/*
 * Tests the storefront end to end against the database, playing the roles a shop's pages and the
 * web server would play. Storefront saves one store's catalog, order numbers, country, shipping,
 * payment, voucher campaign and confirmation e-mail. Each test then opens a request in that store
 * and resolves the libraries from the container. Handle runs the payment handlers exactly as
 * web.config registers them. Macro runs an XSLT with the XSLT library attached. After a handler or
 * library call, several tests start a fresh Request before reading saved orders, payments or
 * counters back.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Configuration;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using ZenvaLix.Api;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;
using ZenvaLix.Search.Indexers;
using ZenvaLix.Security;
using ZenvaLix.Transactions;
using ZenvaLix.Transactions.Payments;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The storefront: the libraries of ZenvaLix.Api as a shop's pages call them (resolved from the site's Windsor
    /// configuration), the payment handlers of web.config, the order confirmation e-mail and the XSLT library.
    /// </summary>
    [Collection("database")]
    public class StorefrontTests
    {
        /// <summary>
        /// Shop.Create's store with what taking an order needs, as the example's data holds it: an order number series, a
        /// country, a shipping method with its price, a payment method of the default service that checks the order out and
        /// sends the shopper back to the shop (or runs another pipeline), a voucher campaign, the store's order confirmation e-mail
        /// on the host's page 1100 and the store's roles, made as the back office makes them.
        /// </summary>
        private class Storefront
        {
            public Shop Shop;
            public Country Country;
            public ShippingMethod Shipping;
            public PaymentMethod Payment;

            /// <summary>
            /// The name keys everything the constructor saves. It is the order number prefix, the
            /// country, the shipping and payment methods, the campaign, the voucher code (name +
            /// "-10") and the e-mail sender. The tests therefore use distinct names so their rows
            /// can be looked up by code or number.
            /// </summary>
            public Storefront(string name, string paymentPipeline = "Checkout")
            {
                // Opens a request at the site root before any entity is created or saved.
                new Request("/");
                Shop = Shop.Create(name, 80m);
                Shop.Catalog.DisplayOnWebSite = true;
                Shop.Catalog.Save();
                Shop.Category.DisplayOnSite = true;
                Shop.Category.Save();
                // Makes the product's single price apply from a quantity of one, so the basket and
                // the price calculations find a unit price.
                Shop.Product.ProductPrices.Single().MinimumQuantity = 1;
                // The series starts at 0 with increment 1, so the store's first order gets prefix
                // plus 1. For a store named "Pay" that is "Pay-1", as the payment test asserts.
                Shop.Store.OrderNumberSerie = new OrderNumberSerie { OrderNumberName = name, Prefix = name + "-", Increment = 1, CurrentNumber = 0 };
                Shop.Store.OrderNumberSerie.Save();
                Shop.Store.Save();
                Country = new Country { Name = name, Culture = "en-US" };
                Country.Save();
                Shipping = new ShippingMethod { Name = name, ServiceName = "SinglePriceService" };
                Shipping.AddEligibleCountry(Country);
                Shipping.AddEligibleProductCatalogGroup(Shop.Store);
                // Shipping costs 10 excluding tax in the shop's price group. The tests see it as
                // 12.5 in the basket, the same 25% that turns the product's 80 into 100.
                Shipping.AddShippingMethodPrice(new ShippingMethodPrice { Price = 10m, PriceGroup = Shop.PriceGroup });
                Shipping.Save();
                var definition = new Definition { Name = name, Description = name };
                // The payment method's AcceptUrl field defaults to the shop page with paid=true.
                // This is where the payment request handler redirects once the order is checked
                // out.
                definition.AddDefinitionField(new DefinitionField { Name = "AcceptUrl", DefaultValue = "/shop/?paid=true" });
                definition.Save();
                Payment = new PaymentMethod { Name = name, Enabled = true, Pipeline = paymentPipeline, Definition = definition };
                Payment.AddEligibleProductCatalogGroup(Shop.Store);
                Payment.AddEligibleCountry(Country);
                Payment.Save();

                // The campaign runs from a day before to a day after now, so it is active while
                // the tests run.
                var campaign = new Campaign { Name = name, Enabled = true, StartsOn = DateTime.Now.AddDays(-1), EndsOn = DateTime.Now.AddDays(1) };
                campaign.ProductCatalogGroups.Add(Shop.Store);
                campaign.Save();
                var item = new CampaignItem { Campaign = campaign, Name = name + " voucher", Enabled = true, AnyTargetAppliesAwards = true, AllowNextCampaignItems = true };
                item.Save();
                var voucher = new VoucherTarget { CampaignItem = item, Name = name, EnabledForApply = true };
                // The code allows five uses. The refusal test sets NumberUsed to MaxUses to make
                // it used up.
                voucher.AddVoucherCode(new VoucherCode { Code = name + "-10", MaxUses = 5 });
                voucher.Save();
                new PercentOffOrderLinesAward { CampaignItem = item, Name = "10 % off", PercentOff = 10m }.Save();

                // The OrderConfirmation e-mail type is reused when it exists. Several Storefronts
                // in one database then share a single type, and SingleOrDefault finds at most one.
                var confirmation = EmailType.SingleOrDefault(x => x.Name == "OrderConfirmation") ?? new EmailType { Name = "OrderConfirmation" };
                confirmation.Save();
                var profile = Shop.Store.EmailProfile;
                // The content is stored under the culture the localization context currently
                // reports, so sending the e-mail in this context finds it. The {orderNumber} in
                // the subject becomes "Order Mail-1" in the mail test.
                profile.AddEmailContent(new EmailContent { EmailType = confirmation, CultureCode = ObjectFactory.Instance.Resolve<Infrastructure.Globalization.ILocalizationContext>().CurrentCultureCode, Subject = "Order {orderNumber}", ContentId = "1100" });
                profile.AddEmailProfileInformation(new EmailProfileInformation { EmailType = confirmation, FromName = name, FromAddress = "shop@example.com" });
                profile.Save();
                ObjectFactory.Instance.Resolve<IEnsureRolesAreUpToDateService>().EnsureRolesAreUpToDate();
            }

            /// <summary>A request to the shop's page on the web server's port, in the shop's store and catalog.</summary>
            public Request Request(string url = "/shop/", int port = 80)
            {
                // Adds the shop's catalog to the query, with "&" if the URL already has a query
                // and "?" if not. "/shop/" becomes "/shop/?catalog=<name>".
                var request = new SiteRequest(url + (url.Contains("?") ? "&" : "?") + "catalog=" + Shop.Catalog.Name, port);
                // Puts the store into the catalog context of the request just made, so the
                // libraries resolved afterwards work in this store.
                SiteContext.Current.CatalogContext.CurrentCatalogGroup = Shop.Store;
                return request;
            }

            /// <summary>A basket with the product, the billing and shipping address, the shipment and a payment of the payment method.</summary>
            public Payment Basket(TransactionLibrary library)
            {
                // Adds one unit to the basket and fills in both addresses in the store's country.
                // A payment method is eligible only in its own countries.
                library.AddToBasket(1, Shop.Product.Sku);
                library.EditBillingInformation("Ann", "Lee", Shop.Store.Name + "@example.com", "", "", "", "Main St 1", "", "1000", "Copenhagen", "", "", Country.CountryId);
                library.EditShippingInformation("Ann", "Lee", Shop.Store.Name + "@example.com", "", "", "", "Main St 1", "", "1000", "Copenhagen", "", "", Country.CountryId);
                library.CreateShipment(Shipping.ShippingMethodId, Constants.DefaultShipmentAddressName);
                // Runs the basket pipeline after the shipment is created and before the payment is
                // made. This lets the payment's amount carry the full order total, which the
                // basket test compares: 312.5.
                library.ExecuteBasketPipeline();
                return library.CreatePayment(Payment.PaymentMethodId);
            }
        }

        /// <summary>A request that reached the site on the given port of its web server.</summary>
        private class SiteRequest : Request
        {
            private readonly int _port;

            /// <summary>
            /// Holds the port that GetLocalPort reports, so the site builds its URLs with that
            /// port.
            /// </summary>
            public SiteRequest(string url, int port) : base(url) => _port = port;

            public override int GetLocalPort() => _port;
        }

        /// <summary>The handler that the site's web.config registers for the path, made as ASP.NET makes it, and the request it handled.</summary>
        private static Request Handle(string path, string url)
        {
            // Finds the single httpHandlers entry for the path in the site's web.config. Single
            // throws if there is no entry or more than one.
            var add = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site/web.config")).Descendants("httpHandlers").Elements("add").Single(x => (string)x.Attribute("path") == path);
            var request = new Request(url);
            // While ASP.NET runs a handler, Response.End (and so Redirect) ends the request by aborting the thread.
            typeof(HttpContext).GetMethod("BeginTimeoutPossible", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(request.Context, null);
            try
            {
                ((IHttpHandler)Activator.CreateInstance(Type.GetType((string)add.Attribute("type"), true))).ProcessRequest(request.Context);
            }
            catch (ThreadAbortException)
            {
                // Cancels the abort raised by a redirect or Response.End, so the test thread goes
                // on and the caller can inspect the response.
                Thread.ResetAbort();
            }
            return request;
        }

        /// <summary>
        /// An XSLT of the site, run as the host runs its XSLT macros: the XSLT library is the extension object of urn:zenvalix and
        /// the macro's parameter a parameter of the stylesheet.
        /// </summary>
        private static string Macro(string xslt, string parameter, string value)
        {
            // Loads the stylesheet from the test output's xslt folder.
            var transform = new XslCompiledTransform();
            transform.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xslt", xslt));
            var arguments = new XsltArgumentList();
            arguments.AddExtensionObject("urn:zenvalix", new Xslt.Library());
            arguments.AddParam(parameter, "", value);
            var html = new StringWriter();
            // The input document is an empty macro element. Everything the stylesheet renders
            // comes from the extension object and the parameter.
            transform.Transform(new XmlDocument { InnerXml = "<macro />" }, arguments, html);
            return html.ToString();
        }

        /// <summary>A library of the storefront, as the site's Windsor configuration gives it for its contract.</summary>
        private static T Library<T>() => (T)ObjectFactory.Instance.Resolve(typeof(T).GetInterface("I" + typeof(T).Name));

        [Fact]
        public void The_catalog_library_gives_the_request_s_catalog_its_categories_products_variants_prices_and_related_products()
        {
            var store = new Storefront("Sf catalog");
            var shop = store.Shop;
            // A variant shares the product's Sku, has its own VariantSku and points to its parent.
            var variant = new Product { Sku = shop.Product.Sku, VariantSku = "V", Name = "Variant", ProductDefinition = shop.Product.ProductDefinition, ParentProduct = shop.Product, DisplayOnSite = true };
            variant.Save();
            var related = new Product { Sku = "Sf catalog-2", Name = "Related", ProductDefinition = shop.Product.ProductDefinition, DisplayOnSite = true };
            related.Save();
            var relation = new ProductRelationType { Name = "Sf catalog" };
            relation.Save();
            new ProductRelation { Product = shop.Product, RelatedProduct = related, ProductRelationType = relation }.Save();
            // Rebuilds the index after the variant and related product are saved and before the
            // catalog library reads the products.
            ObjectFactory.Instance.Resolve<IScratchIndexer>().Index();

            store.Request();
            var library = Library<CatalogLibrary>();

            Assert.Equal(shop.Catalog.Guid, library.GetCatalog().Guid);
            var category = library.GetRootCategories().Single();
            var product = library.GetProducts(category.Guid).Single();
            Assert.Equal(shop.Product.Sku, product.Sku);
            Assert.Equal("V", library.GetVariants(product).Single().VariantSku);
            Assert.Equal("Sf catalog-2", library.GetProducts(product.RelatedProducts).Single().Sku);
            var price = library.CalculatePrices(new[] { product.Guid }).Items.Single();
            // The shop's price of 80 excluding tax comes back as 100 including tax, which is a 25%
            // tax.
            Assert.Equal(80m, price.ListPriceExclTax);
            Assert.Equal(100m, price.ListPriceInclTax);
        }

        [Fact]
        public void The_transaction_library_takes_a_basket_through_lines_addresses_shipping_payment_and_properties_to_a_numbered_order()
        {
            // Without a payment pipeline, requesting the payment does not place the order.
            // Checkout at the end of this test does it instead.
            var store = new Storefront("Basket2", paymentPipeline: null);
            store.Request();
            var library = Library<TransactionLibrary>();

            // Three units go on one line, and the update then sets that line to 2. The second add
            // is forced onto a separate line, and DeleteLineItem removes that separate line.
            // Basket's own add of 1 then joins the first line, giving the single line of 3
            // asserted below.
            var line = library.AddToBasket(3, store.Shop.Product.Sku);
            library.UpdateLineItemByOrderLineId(line.OrderLineId, 2);
            library.AddToBasket(1, store.Shop.Product.Sku, addToExistingLine: false);
            library.DeleteLineItem(1);
            var payment = store.Basket(library);
            library.SetOrderProperty("gift", "yes");
            library.SetPurchaseOrderNote("Leave at the door");

            var basket = library.GetBasket();
            Assert.Equal(3, basket.OrderLines.Single().Quantity);
            Assert.Equal("Copenhagen", library.GetShippingInformation().City);
            Assert.Equal(store.Shipping.ShippingMethodId, library.GetShippingMethod().ShippingMethodId);
            // Shipping of 10 plus 25% tax is 12.5. The order total is 3 × 100 + 12.5 = 312.5.
            Assert.Equal(12.5m, basket.ShippingTotal);
            Assert.Equal(312.5m, basket.OrderTotal);
            Assert.Equal(312.5m, payment.Amount);
            Assert.Equal(store.Payment.Name, library.GetPaymentMethods().Single().Name);
            var elsewhere = new Country { Name = "Basket2 elsewhere", Culture = "en-GB" };
            elsewhere.Save();
            // The new country is not among the payment method's eligible countries, so no method
            // is offered for it.
            Assert.Empty(library.GetPaymentMethods(elsewhere));

            library.RequestPayment(payment.PaymentId);
            var order = library.Checkout();
            // The first number of the store's series: prefix "Basket2-" plus 1.
            Assert.Equal("Basket2-1", order.OrderNumber);
            Assert.False(library.HasBasket());
            Assert.Equal("yes", library.GetPurchaseOrder("Basket2-1")["gift"]);
            Assert.Equal("Leave at the door", order.Note);
            // en-US formatting groups thousands with a comma and shows two decimals.
            Assert.Equal("1,234.50", library.FormatCurrency(1234.5m, "en-US"));
        }

        [Fact]
        public void An_amount_off_item_whose_product_target_names_two_variants_of_one_sku_is_listed_once_among_the_single_product_campaign_items()
        {
            var shop = BasketTests.NewShop("VariantPrices");
            var campaign = new Campaign { Name = "VariantPrices", Enabled = true, StartsOn = DateTime.Now.AddDays(-1), EndsOn = DateTime.Now.AddDays(1) };
            campaign.Save();
            var item = new CampaignItem { Campaign = campaign, Name = "VariantPrices", Enabled = true };
            item.Save();
            // Two product targets on one item. The display target names the sku alone, and the
            // apply target names its two variants in one Skus string, separated by a semicolon.
            new ProductTarget { CampaignItem = item, Skus = shop.Product.Sku + "|", EnabledForDisplay = true }.Save();
            new ProductTarget { CampaignItem = item, Skus = shop.Product.Sku + "|S;" + shop.Product.Sku + "|M", EnabledForApply = true }.Save();
            new AmountOffUnitAward { CampaignItem = item, Name = "5 off", AmountOff = 5m }.Save();

            new Request("/?product=" + shop.Product.Sku);
            SiteContext.Current.CatalogContext.CurrentCatalogGroup = shop.Store;
            // The item must appear exactly once among the single product campaign items, even
            // though its apply target names two variants.
            Assert.Single(ObjectFactory.Instance.Resolve<Marketing.MarketingLibraryInternal>().GetSingleProductCampaignItems(), x => x.CampaignItemId == item.CampaignItemId);
        }

        [Fact]
        public void A_voucher_code_of_a_running_campaign_of_the_store_gives_the_basket_its_discount_and_checkout_counts_its_use()
        {
            var store = new Storefront("Voucher");
            store.Request();
            var transactions = Library<TransactionLibrary>();
            var marketing = Library<MarketingLibrary>();
            store.Basket(transactions);

            // The voucher is added after the basket already holds its product and payment. The
            // pipeline is then run again to apply the award.
            Assert.True(marketing.AddVoucher("Voucher-10"));
            transactions.ExecuteBasketPipeline();

            var basket = transactions.GetBasket();
            Assert.Equal("Voucher-10", basket.Discounts.Single().Description);
            // 10% off the order line's 80 excluding tax gives a DiscountTotal of 8. The order
            // total is 100 + 12.5 − 10 (the discount with tax) = 102.5.
            Assert.Equal(8m, basket.DiscountTotal);
            Assert.Equal(102.5m, basket.OrderTotal);
            // With the default Checkout pipeline, requesting the payment checks the order out, and
            // this counts the voucher's use once.
            transactions.RequestPayment(basket.Payments.Single().PaymentId);
            Assert.Equal(1, VoucherCode.SingleOrDefault(x => x.Code == "Voucher-10").NumberUsed);
        }

        [Fact]
        public void A_voucher_code_is_refused_when_unknown_used_up_of_another_store_or_of_a_campaign_not_running()
        {
            var store = new Storefront("Refusals");
            // A second store whose own voucher code, "Other store-10", belongs to a campaign of
            // that other store only.
            new Storefront("Other store");
            var usedUp = VoucherCode.SingleOrDefault(x => x.Code == "Refusals-10");
            // Setting NumberUsed to MaxUses (5) makes the code used up without spending it.
            usedUp.NumberUsed = usedUp.MaxUses;
            usedUp.Save();
            store.Request();
            var transactions = Library<TransactionLibrary>();
            var marketing = Library<MarketingLibrary>();
            transactions.AddToBasket(1, store.Shop.Product.Sku);

            Assert.False(marketing.AddVoucher("Refusals-unknown"));
            Assert.False(marketing.AddVoucher("Refusals-10"));
            Assert.False(marketing.AddVoucher("Other store-10"));
            var ended = VoucherCode.SingleOrDefault(x => x.Code == "Other store-10").VoucherTarget.CampaignItem.Campaign;
            // Now the campaign also belongs to this store but ended an hour ago. The last refusal
            // therefore comes from the end date, not from the store.
            ended.ProductCatalogGroups.Add(store.Shop.Store);
            ended.EndsOn = DateTime.Now.AddHours(-1);
            ended.Save();
            Assert.False(marketing.AddVoucher("Other store-10"));
            // None of the refused codes has been stored on the basket.
            Assert.Null(transactions.GetBasket()["voucherCodes"]);
        }

        [Fact]
        public void Paying_through_the_payment_request_handler_checks_the_order_out_with_the_payment_method_s_pipeline_and_returns_to_the_shop()
        {
            var store = new Storefront("Pay");
            store.Request();
            var library = Library<TransactionLibrary>();
            var payment = store.Basket(library);
            var url = library.GetPaymentPageUrl(payment);
            // The payment page URL carries the method's id and the payment's paymentGuid property
            // in its path.
            Assert.Equal("/" + store.Payment.PaymentMethodId + "/" + payment["paymentGuid"] + "/paymentrequest.axd?requestpayments=true", url);

            var request = Handle("paymentrequest.axd", url);

            // The redirect goes to the payment method's AcceptUrl on the request's host and port.
            Assert.Equal("http://shop.example:80/shop/?paid=true", request.Context.Response.RedirectLocation);
            // A fresh request before the order is read back from the database.
            new Request("/");
            var order = PurchaseOrder.SingleOrDefault(x => x.OrderGuid == payment.PurchaseOrder.OrderGuid);
            Assert.Equal("Pay-1", order.OrderNumber);
            Assert.Equal((int)OrderStatusCode.NewOrder, order.OrderStatus.OrderStatusId);
            Assert.Equal((int)PaymentStatusCode.Acquired, order.Payments.Single().PaymentStatus.PaymentStatusId);
        }

        [Fact]
        public void A_callback_gets_the_code_s_error_for_an_unknown_payment_method_or_payment_and_for_a_payment_method_without_a_payment_window()
        {
            var store = new Storefront("Callback");
            store.Request();
            var payment = store.Basket(Library<TransactionLibrary>());
            var method = store.Payment.PaymentMethodId;

            // Method id 0 and payment 999999 match nothing. The handler then throws a
            // NullReferenceException whose message names what it looked for.
            Assert.Equal("Could not find the PaymentMethod with name or id: 0", Assert.Throws<NullReferenceException>(() => Handle("PaymentProcessor.axd", "/0/" + payment.PaymentId + "/PaymentProcessor.axd")).Message);
            Assert.Equal("Could not find the Payment with PaymentId: '999999' or PaymentGuid: ''.", Assert.Throws<NullReferenceException>(() => Handle("PaymentProcessor.axd", "/" + method + "/999999/PaymentProcessor.axd")).Message);
            // The default payment method service takes no callbacks: its payments are paid when they are requested.
            Assert.Equal("PaymentMethod does not implement IPaymentWindow.", Assert.Throws<InvalidOperationException>(() => Handle("PaymentProcessor.axd", "/Callback/" + payment.PaymentId + "/PaymentProcessor.axd")).Message);
            // All three failed callbacks leave the payment in status New.
            Assert.Equal((int)PaymentStatusCode.New, Payment.Get(payment.PaymentId).PaymentStatus.PaymentStatusId);
        }

        [Fact]
        public void A_payment_short_of_the_order_total_completes_nothing()
        {
            var store = new Storefront("Short");
            store.Request();
            var library = Library<TransactionLibrary>();
            store.Basket(library);
            // A second payment of 50, short of the 112.5 total.
            var payment = library.CreatePayment(store.Payment.PaymentMethodId, 50m);

            // The payment request handler's pipeline fails with a SecurityException as its inner
            // exception. The order stays a basket and gets no order number.
            Assert.IsType<System.Security.SecurityException>(Assert.Throws<Pipelines.PipelineException>(() => Handle("paymentrequest.axd", library.GetPaymentPageUrl(payment))).InnerException);
            new Request("/");
            var order = PurchaseOrder.SingleOrDefault(x => x.OrderGuid == payment.PurchaseOrder.OrderGuid);
            Assert.Equal((int)OrderStatusCode.Basket, order.OrderStatus.OrderStatusId);
            Assert.Null(order.OrderNumber);
        }

        [Fact]
        public void A_second_request_of_a_paid_payment_keeps_the_order_s_number()
        {
            var store = new Storefront("Twice");
            store.Request();
            var library = Library<TransactionLibrary>();
            var payment = store.Basket(library);
            var url = library.GetPaymentPageUrl(payment);

            // The same payment URL is handled twice.
            Handle("paymentrequest.axd", url);
            Handle("paymentrequest.axd", url);

            new Request("/");
            Assert.Equal("Twice-1", PurchaseOrder.SingleOrDefault(x => x.OrderGuid == payment.PurchaseOrder.OrderGuid).OrderNumber);
            // CurrentNumber stays 1, so the second request drew no further number from the series.
            Assert.Equal(1, OrderNumberSerie.SingleOrDefault(x => x.OrderNumberName == "Twice").CurrentNumber);
        }

        [Fact]
        public void The_order_confirmation_e_mail_of_the_store_s_e_mail_profile_is_written_to_the_pickup_folder_with_the_host_page_s_content_for_the_order()
        {
            var store = new Storefront("Mail");
            // The pickup folder configured for SMTP delivery. It is created if it is missing, and
            // the files already there are noted so the new mail can be told apart.
            var pickup = ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).SpecifiedPickupDirectory.PickupDirectoryLocation;
            Directory.CreateDirectory(pickup);
            var before = Directory.GetFiles(pickup);
            // The site's page of the host's page 1100, /shop/, answering for the order it is asked for.
            var port = new Random().Next(20000, 30000);
            using (var page = new HttpListener())
            {
                page.Prefixes.Add("http://127.0.0.1:" + port + "/shop/");
                page.Start();
                // Answers a single request, echoing the orderNumber from its query string in the
                // body.
                var served = Task.Run(() =>
                {
                    var context = page.GetContext();
                    var body = System.Text.Encoding.UTF8.GetBytes("<p>Your order " + context.Request.QueryString["orderNumber"] + "</p>");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                // The request names the listener's host and port. The e-mail's page content is
                // fetched from there, as the body in the mail shows.
                store.Request("http://127.0.0.1/shop/", port);

                // Sends the confirmation for the order number "Mail-1" given here. No order is
                // checked out in this test.
                Library<TransactionLibrary>().SendEmail("ann@example.com", "OrderConfirmation", "Mail-1");
                // Waits until the page has been served before the listener is disposed.
                served.Wait();
            }

            // Only files written since the snapshot are read. Exactly one of them must carry this
            // order's subject.
            var mail = Directory.GetFiles(pickup).Except(before).Select(File.ReadAllText).Single(x => x.Contains("Subject: Order Mail-1"));
            Assert.Contains("To: ann@example.com", mail);
            Assert.Contains("From: \"Mail\" <shop@example.com>", mail);
            Assert.Contains("<p>Your order Mail-1</p>", mail);
        }

        [Fact]
        public void The_example_s_XSLT_renders_an_order_through_the_XSLT_library()
        {
            var store = new Storefront("Xslt");
            store.Request();
            var library = Library<TransactionLibrary>();
            // Pays the basket through the handler, which checks out order "Xslt-1".
            Handle("paymentrequest.axd", library.GetPaymentPageUrl(store.Basket(library)));

            // A new request in the store before the stylesheet reads the order through the XSLT
            // library.
            store.Request();
            var html = Macro("ZenvaLixOrder.xslt", "orderNumber", "Xslt-1");

            Assert.Contains("<h2>Order Xslt-1 (New order)</h2>", html);
            Assert.Contains("Ann Lee, Xslt@example.com", html);
            // One unit at 100 including tax, then shipping of 12.50, a total of 112.50 in the
            // store's EUR, and the payment of the same amount.
            Assert.Contains("<tr><td>Xslt-1</td><td>Xslt product</td><td>1</td><td>100.00</td></tr>", html);
            Assert.Contains("<td>Xslt</td><td></td><td>12.50</td>", html);
            Assert.Contains("<td>Total</td><td></td><td>EUR 112.50</td>", html);
            Assert.Contains("<td>Paid by Xslt</td><td></td><td>112.50</td>", html);
        }
    }
}
