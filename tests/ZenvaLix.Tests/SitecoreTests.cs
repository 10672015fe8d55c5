/*
 * Drives the Sitecore integration through components resolved by id from the object factory. It
 * checks catalog items in the master and web databases, property control factories, the cart and
 * order providers, the cart party mapping, the image service, the request pipeline and the
 * resource include lists. Most tests first start a Request on "/", under which the later calls
 * run. Shops come from BasketTests.NewShop under a test's own name, and items are found by those
 * names. The "database" collection keeps these tests from running alongside the other database
 * tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using ClientDependency.Core.Controls;
using Sitecore.Commerce.Contacts;
using Sitecore.Commerce.Entities.Carts;
using Sitecore.Commerce.Services.Carts;
using Sitecore.Commerce.Services.Orders;
using Sitecore.Configuration;
using Sitecore.Pipelines;
using Sitecore.Pipelines.HttpRequest;
using Xunit;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.GetBasket;
using ZenvaLix.Pipelines.SaveUserRoles;
using ZenvaLix.Presentation.UI.Resources;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Sitecore.CommerceConnect.Models;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The Sitecore integration (ZenvaLix.Sitecore, ZenvaLix.Sitecore.CommerceConnect, ZenvaLix.Sitecore93) as the Sitecore host's stand-in calls it, configured by the site's
    /// App_Config/Sitecore.config, with the components of the site's Sitecore.config.
    /// </summary>
    [Collection("database")]
    public class SitecoreTests
    {
        /// <summary>
        /// Every Sitecore component here is looked up by its registered id, not by type alone.
        /// </summary>
        private static T Resolve<T>(string id)
        {
            return ObjectFactory.Instance.Resolve<T>(id);
        }

        [Fact]
        public void The_catalog_reads_as_items_from_ZenvaLix_in_master_and_from_their_copies_in_RavenDB_in_web()
        {
            var shop = BasketTests.NewShop("Items");
            new Request("/");
            var master = Factory.GetDatabase("master");

            // The path runs store, catalog, category and product by name, so the two "Items"
            // segments are the store and the catalog.
            var product = master.GetItem("/sitecore/ZenvaLix/Items/Items/Items category/Items product");
            Assert.Equal("Items-1", product["SKU"]);
            Assert.Equal("Items product", product["Name"]);
            // The item's template is named after the product definition, while its ancestors use
            // the fixed templates Store, Catalog and Category.
            Assert.Equal(shop.Product.ProductDefinition.Name, product.Template.Name);
            Assert.Equal(new[] { "Store", "Catalog", "Category" }, new[] { product.Parent.Parent.Parent, product.Parent.Parent, product.Parent }.Select(x => x.Template.Name));
            // The catalog's Guid also works as an item id in master.
            Assert.Equal("Items", master.GetItem(shop.Catalog.Guid.ToString())["Name"]);

            // The web database holds a copy under the same ID and the same full path.
            var copy = Factory.GetDatabase("web").GetItem(product.ID);
            Assert.Equal("/sitecore/ZenvaLix/Items/Items/Items category/Items product", copy.Paths.FullPath);
            Assert.Equal("Items-1", copy["SKU"]);

            // A renamed and saved product does not change the master item yet, as the next
            // assertion shows.
            var saved = Product.SingleOrDefault(x => x.Guid == shop.Product.Guid);
            saved.Name = "Renamed";
            saved.Save();
            Assert.Equal("Items product", master.GetItem(product.ID)["Name"]);
            // Only after the ClearAccessResultCacheTask of the SaveUserRoles pipeline runs does
            // master read the new name.
            Resolve<IPipelineTask<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>>("SaveUserRoles.ClearAccessResultCacheTask")
                .Execute(new SaveUserRolesArgs(new SaveUserRolesRequest(), new SaveUserRolesResponse()));
            Assert.Equal("Renamed", master.GetItem(product.ID)["Name"]);
        }

        [Fact]
        public void The_content_and_media_pickers_edit_content_and_media_fields_and_the_data_type_factory_claims_no_field()
        {
            new Request("/");
            // Neither the field nor the property is saved; the control factory is only handed the
            // data type's definition name.
            var field = new ProductDefinitionField { Name = "Manual", DataType = new DataType { DefinitionName = "Content" } };
            var property = new ProductProperty { ProductDefinitionField = field };
            var controls = Resolve<IPropertyControlFactory>("Sitecore.PropertyControlFactory");

            // The check compares exact types, so a subclass of Control would fail it.
            Assert.Equal(typeof(Control), controls.GetControl(property).GetType());
            field.DataType.DefinitionName = "Media";
            Assert.Equal(typeof(Control), controls.GetControl(property).GetType());
            field.DataType.DefinitionName = "ShortText";
            // A data type that neither picker handles makes the factory throw
            // NotSupportedException instead of returning a control.
            Assert.Throws<NotSupportedException>(() => controls.GetControl(property));
            // SelectMany joins the three factories' definitions in this order. Since the result is
            // exactly Content then Media, the data type factory adds no definition.
            Assert.Equal(new[] { "Content", "Media" }, new[] { "Sitecore.ContentPickerControlFactory", "Sitecore.MediaPickerControlFactory", "Sitecore.DataTypeControlFactory" }
                .SelectMany(x => Resolve<IEnumerable<DataTypeDefinition>>(x)).Select(x => x.Name));
        }

        [Fact]
        public void A_visitors_cart_follows_the_ZenvaLix_basket_and_its_order_is_submitted_only_from_ZenvaLix()
        {
            var shop = BasketTests.NewShop("Carts");
            // Two units of the shop's product go into the ZenvaLix basket before the cart is built
            // from it.
            var order = BasketTests.Library(shop).AddToBasket(2, shop.Product.Sku).PurchaseOrder;
            // This GetBasket task creates or resumes the Sitecore cart for the order and stores
            // the visitor's contact id on the order.
            Resolve<IPipelineTask<IPipelineArgs<GetBasketRequest, GetBasketResponse>>>("GetBasket.RunSitecoreCommerceCreateOrResumeCart")
                .Execute(new GetBasketPipelineArgs(new GetBasketRequest(), new GetBasketResponse { PurchaseOrder = order }));
            var visitor = new ContactFactory().GetContact();
            Assert.Equal(visitor, order["CommerceConnectUserIdentifier"]);

            var carts = new CartServiceProvider();
            // The cart is created or resumed for the current Sitecore site and the visitor stored
            // on the order.
            var cart = carts.CreateOrResumeCart(new CreateOrResumeCartRequest(global::Sitecore.Context.GetSiteName(), visitor, null, null)).Cart;
            var line = cart.Lines.Single();
            var product = Assert.IsType<ZenvaLixCartProduct>(line.Product);
            // The single cart line carries the ZenvaLix SKU, name, unit price and quantity,
            // wrapped in a ZenvaLixCartProduct.
            Assert.Equal(new object[] { "Carts-1", "Carts product", 80m, 2 }, new object[] { product.ProductId, product.ProductName, product.Price.Amount, line.Quantity });
            // The shop's basket has no customer or billing name, so the cart's one party gets the
            // placeholder name.
            Assert.Equal("Unknown_PartyName", cart.Parties.Single().Name);
            // Assert.Same checks that loading by ExternalId gives back the very same cart object,
            // not an equal copy.
            Assert.Same(cart, carts.LoadCart(new LoadCartRequest("website", cart.ExternalId)).Cart);
            Assert.Equal(cart.ExternalId, carts.GetCarts(new GetCartsRequest("website") { UserIds = { visitor } }).Carts.Single().ExternalId);

            var orders = new OrderServiceProvider();
            // Submitting without the FromZenvaLix property throws. With the property set to true,
            // the same cart's order is submitted.
            Assert.Throws<InvalidOperationException>(() => orders.SubmitVisitorOrder(new SubmitVisitorOrderRequest(cart)));
            var fromZenvaLix = new SubmitVisitorOrderRequest(cart);
            fromZenvaLix.Properties["FromZenvaLix"] = true;
            Assert.NotNull(orders.SubmitVisitorOrder(fromZenvaLix));
        }

        [Fact]
        public void A_visitor_without_carts_gets_an_empty_cart_and_a_placeholder_so_abandoned_carts_keep_working()
        {
            new Request("/");
            var carts = new CartServiceProvider();

            // An unknown cart id gives an empty cart rather than null.
            Assert.Empty(carts.LoadCart(new LoadCartRequest("website", "no such cart")).Cart.Lines);
            // A user with no carts gets exactly one placeholder cart, with the shop name "dummy"
            // and that user's id.
            var placeholder = carts.GetCarts(new GetCartsRequest("website") { UserIds = { "nobody" } }).Carts.Single();
            Assert.Equal(new[] { "dummy", "nobody" }, new[] { placeholder.ShopName, placeholder.UserId });
        }

        [Fact]
        public void A_carts_party_is_the_customer_or_else_the_billing_address()
        {
            new Request("/");
            // The mapping that builds a cart's party from a purchase order is resolved by its id.
            var party = Resolve<ZenvaLix.Sitecore.CommerceConnect.Mapping.IMapping<PurchaseOrder, CartParty>>("PurchaseOrderToCartParty");
            var order = new PurchaseOrder { BillingAddress = new OrderAddress { FirstName = "Ada", LastName = "Byron" } };

            // With no customer, the name is the billing address's first and last name, joined by a
            // space.
            Assert.Equal("Ada Byron", party.Map(order).Name);
            order.Customer = new Customer { FirstName = "Ada", LastName = "Lovelace" };
            // Once a customer is set, the customer's name wins over the billing address.
            Assert.Equal("Ada Lovelace", party.Map(order).Name);
        }

        /// <summary>
        /// Runs the httpRequestBegin pipeline on a fresh request for the path and returns its args,
        /// so callers can read Aborted.
        /// </summary>
        private static HttpRequestArgs RequestBegins(string path)
        {
            var args = new HttpRequestArgs(new HttpContextWrapper(new Request(path).Context));
            CorePipeline.Run("httpRequestBegin", args);
            return args;
        }

        [Fact]
        public void Sitecore_93s_image_service_gives_a_media_items_url_and_the_request_pipeline_stops_for_axd_files()
        {
            new Request("/");
            var images = Resolve<IImageService>("Sitecore.ImageService");

            // A known media item id resolves to its name and its /-/media URL.
            var shirt = images.GetImage("{3416F1B0-D9F4-49B2-85CB-B11640797BA8}");
            Assert.Equal(new[] { "shirt", "/-/media/shirt.jpg" }, new[] { shirt.Name, shirt.Url });
            // An id with no media item falls back to an image named image_not_found.jpg.
            Assert.Equal("image_not_found.jpg", images.GetImage(Guid.NewGuid().ToString()).Name);
            // A request for an .axd file aborts the pipeline; an ordinary content path does not.
            Assert.True(RequestBegins("/WebResource.axd?d=1").Aborted);
            Assert.False(RequestBegins("/sitecore/content").Aborted);
        }

        [Fact]
        public void Each_Sitecore_versions_include_lists_write_its_scripts_then_styles_from_the_shops_folder()
        {
            new Request("/");
            Func<string, string> render = version =>
            {
                var loader = new ClientDependencyLoader();
                loader.AddPath("ZenvaLix", "/sitecore modules/Shell/zenvaLix");
                loader.Controls.Add(Resolve<IResourcesIncludeList>(version + ".ResourcesIncludeList").GetControl());
                loader.Controls.Add(Resolve<IResourcesIncludeList>(version + ".ResourcesIncludeListShell").GetControl());
                var html = new StringWriter();
                loader.RenderControl(new HtmlTextWriter(html));
                return html.ToString();
            };

            var sitecore7 = render("Sitecore7");
            // For Sitecore 7, the output must open with the jQuery script from the shell folder.
            Assert.StartsWith("<script type=\"text/javascript\" src=\"/sitecore modules/Shell/zenvaLix/scripts/Shell/ui/jquery.js\"></script>", sitecore7);
            Assert.Contains("/sitecore modules/Shell/zenvaLix/css/Sitecore/zenvalix-sitecore.css", sitecore7);
            var sitecore8 = render("Sitecore8");
            // Splitting on new lines shows that content-picker.service.js is included exactly
            // once, even though two lists are rendered.
            Assert.Single(sitecore8.Split('\n').Where(x => x.Contains("content-picker.service.js")));
            Assert.Contains("/css/Sitecore8/zenvalix-sitecore8.css", sitecore8);
            // Sitecore 8 takes its CSS from its own folder and none from the Sitecore 7 folder.
            Assert.DoesNotContain("/css/Sitecore/", sitecore8);
            var speak = render("Sitecore8Speak");
            Assert.Contains("/css/Speak/zenvalix-speak.css", speak);
            Assert.Contains("/css/Sitecore8/UI.css", speak);
            // The last script tag comes before the first link tag, so all scripts are written
            // before any styles.
            Assert.True(speak.LastIndexOf("<script", StringComparison.Ordinal) < speak.IndexOf("<link", StringComparison.Ordinal));
        }
    }
}
