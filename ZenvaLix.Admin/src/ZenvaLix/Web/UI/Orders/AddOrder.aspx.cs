/*
 * Code-behind for a page that creates an empty purchase order. On first load it fills three
 * drop-downs: order statuses that are shown in menus and allow order edits, the product catalog
 * groups the security service lets the user see, and all currencies. On save, once all validators
 * pass, it builds an order with blank customer and address fields, one default shipment and an
 * audit entry. It then runs the SaveOrder pipeline and registers script that shows the order group
 * view and closes the modal window. The query-string id is looked up as an order status for the
 * preselection and reused as the id in that view URL.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security;
using ZenvaLix.Transactions;

namespace ZenvaLix.Web.UI.Orders
{
    public class AddOrder : ProtectedPage
    {
        /// <summary>
        /// Set on every request from the query-string id, but only the first-load path reads it, to
        /// preselect the status list.
        /// </summary>
        private OrderStatus _orderStatus;

        protected Localize Localize5;
        protected Localize Localize2;
        protected TextBox OrderNumberTextBox;
        protected RegularExpressionValidator OrderNumberTextBoxValidator;
        protected CustomValidator UniqueOrderNumberValidator;
        protected DropDownList OrderStatusDropDown;
        protected DropDownList OrderGroupDropDown;
        protected CustomValidator HasEditOrderRightsValidator;
        protected DropDownList CurrencyDropDown;
        protected Button SaveButton;
        protected Localize Localize1;

        protected void Page_Init(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            _orderStatus = OrderStatus.Get(Common.Id);

            // Lists are filled only on the first request. On postbacks their items and selections
            // come back from view state, so rebinding here would reset the user's choices.
            if (!Page.IsPostBack)
            {
                var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

                OrderStatusDropDown.DataSource = OrderStatus.All().Where(x => x.RenderInMenu && x.AllowOrderEdit).ToList();
                OrderStatusDropDown.DataTextField = "Name";
                OrderStatusDropDown.DataValueField = "OrderStatusId";
                // Assigned before DataBind. The list keeps the value and selects it when the items
                // are bound, so the status must be among the filtered items or binding throws.
                OrderStatusDropDown.SelectedValue =
                    TextSanitizer.SanitizeOutput(_orderStatus.OrderStatusId.ToString());
                OrderStatusDropDown.DataBind();

                // Only groups the current user has a role for are offered. Edit rights on the
                // chosen group are checked separately by EditOrderRights_ServerValidate.
                OrderGroupDropDown.DataSource =
                    securityService.Filter<ProductCatalogGroupRole, ProductCatalogGroup>(ProductCatalogGroup.All().ToList());
                OrderGroupDropDown.DataTextField = "Name";
                OrderGroupDropDown.DataValueField = "ProductCatalogGroupId";
                OrderGroupDropDown.DataBind();

                CurrencyDropDown.DataSource = Currency.All().ToList();
                CurrencyDropDown.DataTextField = "Name";
                CurrencyDropDown.DataValueField = "CurrencyId";
                CurrencyDropDown.DataBind();
            }
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            // Covers the format, unique-number and edit-rights validators. On failure the page
            // re-renders with their messages and nothing is built or saved.
            if (!Page.IsValid)
            {
                return;
            }

            var selectedOrderGroup = ProductCatalogGroup.Get(Convert.ToInt32(OrderGroupDropDown.SelectedValue));
            var numberSeriesService = ObjectFactory.Instance.Resolve<INumberSeriesService>();

            // The literal "(auto)" in the number box asks the number series named by the selected
            // group's OrderNumberSerie for the next number; any other text is used as typed.
            // Customer and billing address get empty strings for names and lines. The country is
            // the first one not marked deleted, or null if there is none. Created and completed
            // dates come from two separate DateTime.Now reads.
            PurchaseOrder newOrder = new PurchaseOrder
                                         {
                                             OrderNumber = OrderNumberTextBox.Text == "(auto)"
                                                               ? TextSanitizer.SanitizeInput(numberSeriesService.GetNumber(selectedOrderGroup.OrderNumberSerie.Name))
                                                               : TextSanitizer.SanitizeInput(OrderNumberTextBox.Text),
                                             Customer =
                                                 new Customer
                                                     {
                                                         FirstName = "",
                                                         LastName = ""
                                                     },
                                             OrderStatus =
                                                 OrderStatus.Get(
                                                     Convert.ToInt32(TextSanitizer.SanitizeInput(OrderStatusDropDown.SelectedValue))),
                                             ProductCatalogGroup = selectedOrderGroup,
                                             BillingCurrency =
                                                 Currency.Get(
                                                     Convert.ToInt32(TextSanitizer.SanitizeInput(CurrencyDropDown.SelectedValue))),
                                             BillingAddress = new OrderAddress
                                                                  {
                                                                      FirstName = "",
                                                                      LastName = "",
                                                                      EmailAddress = "",
                                                                      Line1 = "",
                                                                      PostalCode = "",
                                                                      City = "",
                                                                      AddressName = "",
                                                                      Country = Country.FirstOrDefault(x => !x.Deleted),
                                                                  },
                                             CreatedDate = DateTime.Now,
                                             CompletedDate = DateTime.Now
                                         }
                ;

            // Every new order gets one shipment named Default, with blank address fields and the
            // first non-deleted shipping method and country.
            Shipment shipment = new Shipment
                                    {
                                        ShipmentName = "Default",
                                        ShippingMethod = ShippingMethod.FirstOrDefault(x => !x.Deleted),
                                        ShipmentAddress = new OrderAddress
                                                              {
                                                                  FirstName = "",
                                                                  LastName = "",
                                                                  EmailAddress = "",
                                                                  Line1 = "",
                                                                  PostalCode = "",
                                                                  City = "",
                                                                  AddressName = "",
                                                                  Country = Country.FirstOrDefault(x => !x.Deleted),
                                                              }
                                    };

            newOrder.AddShipment(shipment);
            // The audit entry is attached, with an empty message, before the save pipeline runs.
            ObjectFactory.Instance.Resolve<IOrderService>().AddAuditTrail(newOrder, "");

            // The order and its shipment go through the pipeline registered under the name
            // SaveOrder.
            PipelineFactory.Create<PurchaseOrder>("SaveOrder").Execute(newOrder);

            // The script loads the order group view for the same query-string id into the content
            // frame and closes the modal dialog.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(
                                                                                               JavaScriptFactory.ContentFrameFunction
                                                                                                   (
                                                                                                   String.Format(
                                                                                                       "/Orders/ViewOrderGroup.aspx?id={0}",
                                                                                                       Common.Id)),
                                                                                               JavaScriptFactory.
                                                                                                   CloseModalWindowFunction(
                                                                                                       )));
        }

        protected void OrderNumber_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Fails only when an existing order already carries the typed number. Typing 1001
            // while order 1001 exists fails. Typing "(auto)" always passes, because the second
            // condition rules out any stored order numbered "(auto)".
            args.IsValid = !PurchaseOrder.Exists(x => x.OrderNumber == OrderNumberTextBox.Text && x.OrderNumber != "(auto)");
        }

        protected void EditOrderRights_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var validator = source as CustomValidator;

            // The message is rebuilt on each check with the selected group's name, so it names the
            // group the check ran against.
            validator.ErrorMessage = String.Format((string)GetLocalResourceObject("HasEditOrderRights.Text"),
                                                   TextSanitizer.SanitizeOutput(OrderGroupDropDown.SelectedItem.Text));
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            // Valid only when the user holds the edit-purchase-order role for the group chosen in
            // the list.
            args.IsValid = securityService.UserIsInRole(
                new EditPurchaseOrderRole(ProductCatalogGroup.Get(Convert.ToInt32(OrderGroupDropDown.SelectedValue))));
        }
    }
}
