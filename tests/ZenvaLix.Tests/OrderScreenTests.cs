/*
 * Drives the back-office Orders screens through subclasses of their code-behind classes. Each
 * subclass assigns the controls its markup would create and then calls the page's own handlers.
 * PlacedOrder produces a real order through basket and checkout. MarketingScreenTests.SignedIn
 * must run before each page object is built, because its URL's query string names the order or
 * status the page works on. Results are read back through a fresh Request or a new EditOrder page,
 * so they come from what was saved.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Transactions;
using ZenvaLix.Web.UI.Orders;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>The Orders screens (ZenvaLix.Admin) on their presenters and code-behind, the site's wiring and the database.</summary>
    [Collection("database")]
    public class OrderScreenTests
    {
        private class umbraco_zenvalix_orders_editorder_aspx : EditOrder, IView
        {
            /// <summary>
            /// Tab controls load as literals whose text is the requested path, so the tab test can
            /// compare the control paths without loading user controls.
            /// </summary>
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_orders_viewordergroup_aspx : ViewOrderGroup
        {
        }

        private class umbraco_zenvalix_orders_changeorderstatus_aspx : ChangeOrderStatus
        {
            public bool Offers(string status)
            {
                // Every call builds new controls, so calling Offers twice on one dialog starts
                // from an empty list each time.
                NewStatusDropDownList = new DropDownList { DataTextField = "Name", DataValueField = "OrderStatusId" };
                ChangeStatusPlaceHolder = new PlaceHolder();
                NoAvailableStatusPlaceHolder = new PlaceHolder();
                Page_Load(this, EventArgs.Empty);
                // Binding after Page_Load fills the list with the statuses that Page_Load
                // prepared, and FindByText then looks up the display name.
                NewStatusDropDownList.DataBind();
                return NewStatusDropDownList.Items.FindByText(status) != null;
            }

            /// <summary>
            /// Reuses the list that Offers built, so Offers must be called first on the same
            /// dialog.
            /// </summary>
            public void Changes(int statusId)
            {
                NewStatusDropDownList.SelectedValue = statusId.ToString();
                SaveOrderStatus();
            }
        }

        private class umbraco_zenvalix_orders_addauditmessage_aspx : PelbeRen.UI.Orders.AddAuditMessage
        {
            public void Adds(string message)
            {
                Page_Load(this, EventArgs.Empty);
                // The text box is assigned after Page_Load, just before the save that records the
                // message.
                txtMessage = new TextBox { Text = message };
                SaveOrderStatus();
            }
        }

        private class umbraco_zenvalix_orders_addorder_aspx : AddOrder
        {
            /// <summary>
            /// Fills the dialog's fields with single-item lists selecting the given status, store
            /// and currency. It runs Validate, so any validators already added decide IsValid, and
            /// then clicks save.
            /// </summary>
            public void Creates(ProductCatalogGroup store, Currency currency, string number)
            {
                OrderNumberTextBox = new TextBox { Text = number };
                // The new order's status is preselected as NewOrder.
                OrderStatusDropDown = DropDown(OrderStatus.Get((int)OrderStatusCode.NewOrder).OrderStatusId);
                OrderGroupDropDown = DropDown(store.ProductCatalogGroupId);
                CurrencyDropDown = DropDown(currency.CurrencyId);
                Validate();
                SaveButton_Clicked(this, EventArgs.Empty);
            }

            /// <summary>
            /// Adds the page's own order-number check as a server validator, so a later Creates
            /// marks the page invalid for a number already in use.
            /// </summary>
            public void ChecksTheNumber()
            {
                var unique = new CustomValidator();
                unique.ServerValidate += OrderNumber_ServerValidate;
                Validators.Add(unique);
            }

            /// <summary>
            /// Returns a list holding one selected item whose text and value are both the number,
            /// so SelectedValue reads back as that id.
            /// </summary>
            internal static DropDownList DropDown(int value)
            {
                var list = new DropDownList();
                list.Items.Add(new ListItem(value.ToString(), value.ToString()) { Selected = true });
                return list;
            }
        }

        private class umbraco_zenvalix_orders_addproduct_aspx : AddProduct
        {
            /// <summary>Posts the dialog with the products' ids typed in the picker's field, as its script posts it.</summary>
            public void Adds(PriceGroup priceGroup, params Product[] products)
            {
                // Attaches the page to the current HttpContext through Page's non-public
                // SetContext, so the page's Request property refers to the signed-in request.
                typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, new object[] { HttpContext.Current });
                PriceGroupDropDown = umbraco_zenvalix_orders_addorder_aspx.DropDown(priceGroup.PriceGroupId);
                MultiProductSelectionPlaceHolder = new PlaceHolder();
                Page_Load(this, EventArgs.Empty);
                var form = Request.Form;
                // The request's form collection is read-only, so its non-public IsReadOnly flag is
                // cleared to let the test write the picker's field.
                typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, false);
                // Posts the product ids as a comma-separated list; for example, ids 12 and 15 give
                // "12,15".
                form["addProducts"] = string.Join(",", products.Select(x => x.ProductId));
                SaveButton_Clicked(this, EventArgs.Empty);
            }
        }

        /// <summary>An order placed through the basket and checkout pipelines of a new shop.</summary>
        private static PurchaseOrder PlacedOrder(string name)
        {
            var shop = BasketTests.NewShop(name);
            // With prefix name + "-", increment 1 and current number 0, the first checkout gets
            // "<name>-1". That is why the back-office test expects "BackOffice-2" next.
            shop.Store.OrderNumberSerie = new OrderNumberSerie { OrderNumberName = name, Prefix = name + "-", Increment = 1, CurrentNumber = 0 };
            shop.Store.OrderNumberSerie.Save();
            shop.Store.Save();
            ObjectFactory.Instance.Resolve<ZenvaLix.Security.IEnsureRolesAreUpToDateService>().EnsureRolesAreUpToDate();
            var country = new Country { Name = name, Culture = "da-DK" };
            country.Save();
            var invoice = new PaymentMethod { Name = name, Enabled = true };
            invoice.Save();
            var library = BasketTests.Library(shop);
            // Puts two of the shop's product into the basket, which is consistent with the order
            // total of 200 asserted in the search test.
            library.AddToBasket(2, shop.Product.Sku);
            library.EditBillingInformation("Eva", name, name + "@example.com", "", "", "", "Main St 1", "", "1000", "Copenhagen", "", "", country.CountryId);
            library.CreatePayment(invoice.PaymentMethodId);
            var number = library.Checkout().OrderNumber;
            // The order is read back in a new request context after checkout.
            new Request("/");
            return PurchaseOrder.SingleOrDefault(x => x.OrderNumber == number);
        }

        private static umbraco_zenvalix_orders_editorder_aspx EditOrderPage(PurchaseOrder order)
        {
            // Signs in at the editor's URL with the order's id in the query string, then builds
            // the page object that reads it.
            MarketingScreenTests.SignedIn("/umbraco/zenvalix/orders/editorder.aspx?id=" + order.OrderId);
            return new umbraco_zenvalix_orders_editorder_aspx();
        }

        [Fact]
        public void An_order_placed_through_checkout_is_found_by_the_order_search_and_opens()
        {
            var placed = PlacedOrder("OrderSearch");

            var query = new OrdersSearchSummaryQuery("en-US", "", "Eva", "OrderSearch", "", "", -1, -1, "", new[] { placed.ProductCatalogGroup.ProductCatalogGroupId }.ToList());
            var found = Assert.Single(ObjectFactory.Instance.Resolve<IRepository<OrderSearchSummary>>().Select(query));
            Assert.Equal(placed.OrderNumber, found.OrderNumber);
            Assert.Equal("Eva OrderSearch", found.CustomerName);
            Assert.Equal(200m, found.OrderTotal);

            var page = EditOrderPage(placed);
            Assert.Equal(placed.OrderNumber, page.Order.OrderNumber);
            // The editor also accepts the order id under the ucid parameter and opens the same
            // order.
            MarketingScreenTests.SignedIn("/umbraco/zenvalix/orders/editorder.aspx?ucid=" + placed.OrderId);
            Assert.Equal(placed.OrderNumber, new umbraco_zenvalix_orders_editorder_aspx().Order.OrderNumber);
            // The editor's tabs load these five controls in this order.
            Assert.Equal(new[] { "EditOrderOverview.ascx", "EditOrderDiscounts.ascx", "EditOrderShipments.ascx", "EditOrderPayments.ascx", "EditOrderAudit.ascx" },
                ((SectionGroup)page.InitializeTabView()).Sections.Select(x => x.OriginalName));
        }

        [Fact]
        public void An_order_changes_status_through_the_status_s_pipeline_takes_audit_messages_and_is_listed_in_its_group()
        {
            var order = PlacedOrder("OrderStatus");
            MarketingScreenTests.SignedIn("/umbraco/zenvalix/orders/changeorderstatus.aspx?name=" + order.OrderId);
            var dialog = new umbraco_zenvalix_orders_changeorderstatus_aspx();
            // From New order, the dialog offers Completed order, and the change runs through that
            // status's pipeline.
            Assert.True(dialog.Offers("Completed order"));
            dialog.Changes((int)OrderStatusCode.CompletedOrder);
            MarketingScreenTests.SignedIn("/umbraco/zenvalix/orders/addauditmessage.aspx?id=" + order.OrderId);
            new umbraco_zenvalix_orders_addauditmessage_aspx().Adds("Called the customer");

            var page = EditOrderPage(order);
            Assert.Equal((int)OrderStatusCode.CompletedOrder, page.Order.OrderStatus.OrderStatusId);
            // The status change leaves an audit message in the form "old => new.".
            Assert.Contains(page.Order.OrderStatusAudits, x => x.Message == "New order => Completed order.");
            Assert.Contains(page.Order.OrderStatusAudits, x => x.Message == "Called the customer");

            var line = page.Order.OrderLines.Single();
            // Deletes the order's only line through the editor's event, and a freshly opened
            // editor then shows no lines.
            page.RaiseDeleteOrderLine(new ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<OrderLine>(line));
            Assert.Empty(EditOrderPage(order).Order.OrderLines);

            MarketingScreenTests.SignedIn("/umbraco/zenvalix/orders/viewordergroup.aspx?id=" + (int)OrderStatusCode.CompletedOrder);
            var group = new umbraco_zenvalix_orders_viewordergroup_aspx();
            // Lists orders from 1753-01-01, SQL Server's earliest datetime, up to now. The status
            // and the allowed store groups come from the page opened with CompletedOrder's id.
            var listed = ObjectFactory.Instance.Resolve<IRepository<PurchaseOrderSummary>>()
                .Select(new OrdersByStatusAndRangeQuery(new DateTime(1753, 1, 1), DateTime.Now, group.OrderStatus, group.ProductCatalogGroupsUserCanViewOrdersFor));
            Assert.Contains(listed, x => x.OrderNumber == order.OrderNumber);
        }

        [Fact]
        public void Deleting_an_order_line_drops_the_discount_only_it_has_and_keeps_one_it_shares_with_another_line()
        {
            var order = PlacedOrder("LineDiscounts");
            var kept = order.OrderLines.Single();
            var deleted = new OrderLine { Sku = "LineDiscounts-2", ProductName = "Second", Quantity = 1, Price = 10m, Total = 10m, CreatedOn = DateTime.Now };
            order.AddOrderLine(deleted);
            // "Shared" is attached to both lines and "Own" only to the line about to be deleted.
            // After deletion, "Own" should be gone from the order while "Shared" stays on the
            // order and on the kept line.
            foreach (var (name, lines) in new[] { ("Shared", new[] { deleted, kept }), ("Own", new[] { deleted }) })
            {
                var discount = new Discount { CampaignName = name, AmountOffTotal = 1m, CreatedOn = DateTime.Now };
                order.AddDiscount(discount);
                foreach (var line in lines)
                    line.AddDiscount(discount);
            }
            order.Save();

            var page = EditOrderPage(order);
            page.RaiseDeleteOrderLine(new ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<OrderLine>(page.Order.OrderLines.Single(x => x.Sku == "LineDiscounts-2")));

            var saved = EditOrderPage(order).Order;
            Assert.Equal(new[] { "Shared" }, saved.Discounts.Select(x => x.CampaignName));
            Assert.Equal(new[] { "Shared" }, saved.OrderLines.Single().Discounts.Select(x => x.CampaignName));
        }

        [Fact]
        public void A_status_offers_its_next_status_and_those_always_available_and_one_that_allows_no_update_offers_none()
        {
            var order = PlacedOrder("StatusOffers");
            MarketingScreenTests.SignedIn("/umbraco/zenvalix/orders/changeorderstatus.aspx?name=" + order.OrderId);
            var dialog = new umbraco_zenvalix_orders_changeorderstatus_aspx();
            // A new order offers Manually cancelled but not Paid.
            Assert.True(dialog.Offers("Manually cancelled"));
            Assert.False(dialog.Offers("Paid"));
            dialog.Changes((int)OrderStatusCode.ManuallyCancelled);

            MarketingScreenTests.SignedIn("/umbraco/zenvalix/orders/changeorderstatus.aspx?name=" + order.OrderId);
            // After the change, the dialog offers nothing for a manually cancelled order,
            // including New order.
            Assert.False(new umbraco_zenvalix_orders_changeorderstatus_aspx().Offers("New order"));
        }

        [Fact]
        public void A_new_order_made_in_the_back_office_takes_the_next_number_of_its_store_with_a_shipment_a_product_added_to_it_its_totals_and_a_taken_number_is_refused()
        {
            var placed = PlacedOrder("BackOffice");
            // A shipping method is saved before the back-office order is made, which then carries
            // exactly one shipment.
            new ShippingMethod { Name = "BackOffice" }.Save();

            MarketingScreenTests.SignedIn("/umbraco/zenvalix/orders/addorder.aspx?id=" + (int)OrderStatusCode.NewOrder);
            // "(auto)" as the number produces the store's next number from its series,
            // "BackOffice-2".
            new umbraco_zenvalix_orders_addorder_aspx().Creates(placed.ProductCatalogGroup, placed.BillingCurrency, "(auto)");

            new Request("/");
            var made = PurchaseOrder.SingleOrDefault(x => x.OrderNumber == "BackOffice-2");
            Assert.Equal((int)OrderStatusCode.NewOrder, made.OrderStatus.OrderStatusId);
            Assert.Single(made.Shipments);

            MarketingScreenTests.SignedIn(string.Format("/umbraco/zenvalix/orders/addproduct.aspx?id={0}&CurrencyId={1}", made.OrderId, placed.BillingCurrency.CurrencyId));
            new umbraco_zenvalix_orders_addproduct_aspx().Adds(PriceGroup.SingleOrDefault(x => x.Name == "BackOffice EUR"), Product.SingleOrDefault(x => x.Sku == "BackOffice-1"));
            new Request("/");
            made = PurchaseOrder.Get(made.OrderId);
            Assert.Equal(100m, made.OrderLines.Single().Total);
            // The line's 100 includes VAT: 80 subtotal plus 20 VAT (25% of 80), with no shipping,
            // gives the order total of 100.
            Assert.Equal(new decimal?[] { 80m, 20m, 0m, 100m }, new[] { made.SubTotal, made.VAT, made.ShippingTotal, made.OrderTotal });

            MarketingScreenTests.SignedIn("/umbraco/zenvalix/orders/addorder.aspx?id=" + (int)OrderStatusCode.NewOrder);
            var page = new umbraco_zenvalix_orders_addorder_aspx();
            // The uniqueness check is added before Creates, so Validate runs it against the number
            // of the order already placed.
            page.ChecksTheNumber();
            page.Creates(placed.ProductCatalogGroup, placed.BillingCurrency, placed.OrderNumber);
            Assert.False(page.IsValid);
            new Request("/");
            // The refused number still belongs to one order only, so an invalid page saves no
            // second order.
            Assert.Equal(1, PurchaseOrder.All().Count(x => x.OrderNumber == placed.OrderNumber));
        }
    }
}
