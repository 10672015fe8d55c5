/*
 * Code-behind for a modal page that adds catalog products to an existing purchase order. The first
 * load fills the price group list with groups in the query-string currency, and every load
 * recreates the product multi-picker. On save, each picked product goes through the AddToBasket
 * pipeline as a new line of quantity one. Each line is attached to the order's first shipment and
 * logged in the audit trail. The order is then saved through the SaveOrder pipeline, and the edit
 * page's overview tab is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.AddToBasket;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Transactions;

namespace ZenvaLix.Web.UI.Orders
{
    public class AddProduct : ProtectedPage
    {
        protected Localize Localize5;
        protected Localize Localize2;
        protected Localize Localize3;
        protected Localize Localize4;
        protected DropDownList PriceGroupDropDown;
        protected PlaceHolder MultiProductSelectionPlaceHolder;
        protected Button SaveButton;
        protected Localize Localize1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Convert.ToInt32 gives 0 when CurrencyId is missing from the query string and
                // throws on non-numeric text.
                var currencyId = Convert.ToInt32(Request.QueryString["CurrencyId"]);
                var priceGroups = PriceGroup.All().Where(x => x.Currency.CurrencyId == currencyId).ToList();

                // With no price group for the currency, a single item named after the currency
                // with value -1 is shown instead. GetPriceGroupOrDefault handles a selection whose
                // lookup finds no price group.
                if (!priceGroups.Any())
                {
                    var currency = Currency.Get(currencyId);
                    PriceGroupDropDown.Items.Add(new ListItem { Text = TextSanitizer.SanitizeOutput(currency.Name), Value = "-1" });
                }
                else
                {
                    PriceGroupDropDown.DataSource = priceGroups;
                    PriceGroupDropDown.DataTextField = "Name";
                    PriceGroupDropDown.DataValueField = "Id";
                }

                // The page-level DataBind binds the drop-down when a data source was set above.
                DataBind();
            }

            // Created on every request, postbacks included, so that the picker exists as the
            // placeholder's first control when SaveButton_Clicked reads it and can restore the
            // posted selection.
            var productMultiPicker = new ZenvaLixMultiPicker("addProducts", new List<string>(), TreeSection.Catalog, PickerType.Product);
            productMultiPicker.Attributes["class"] = "multiPickerContainer-Product";
            MultiProductSelectionPlaceHolder.Controls.Add(productMultiPicker);
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            var order = PurchaseOrder.Get(Common.Id);
            var productIds = (MultiProductSelectionPlaceHolder.Controls[0] as ZenvaLixMultiPicker).GetSelectedValues();
            var priceGroup = GetPriceGroupOrDefault();

            // Picker values are strings. Each is converted to a product id, and a non-numeric
            // value throws.
            AddProductsToOrder(order, productIds.Select(x => Convert.ToInt32(x)), priceGroup);

            PipelineFactory.Create<PurchaseOrder>("SaveOrder").Execute(order);

            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                             JavaScriptFactory.CreateJavascript(
                                                                                  JavaScriptFactory.ContentFrameFunction(
                                                                                      string.Format("/Orders/EditOrder.aspx?id={0}&currenttab={1}",
                                                                                                    Common.Id,
                                                                                                    "EditOrderOverview.ascx")),
                                                                                  JavaScriptFactory.CloseModalWindowFunction
                                                                                      ()));
        }

        private void AddProductsToOrder(PurchaseOrder purchaseOrder, IEnumerable<int> productIds, PriceGroup priceGroup)
        {
            var orderService = ObjectFactory.Instance.Resolve<IOrderService>();
            // Only the first shipment receives the new lines. If the order has no shipment, the
            // lines come back from the pipeline but are not added to any shipment here.
            var shipment = purchaseOrder.Shipments.FirstOrDefault();

            foreach (var productId in productIds)
            {
                var product = Product.Get(productId);
                // Each pick adds a quantity of 1 as a separate line, as the pipeline arguments
                // request.
                var orderLine = ExecuteAddToBasketPipeline(purchaseOrder, priceGroup, product, 1);
                if (shipment != null) shipment.AddOrderLine(orderLine);
                orderService.AddAuditTrail(purchaseOrder, string.Format("New order line added: {0}.", orderLine.ProductName));
            }
        }

        private OrderLine ExecuteAddToBasketPipeline(PurchaseOrder purchaseOrder, PriceGroup priceGroup, Product product, int quantity)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>>("AddToBasket");
            var args = GetAddToBasketPipelineArgs(purchaseOrder, priceGroup, product, quantity);
            pipeline.Execute(args);
            // The pipeline fills the response. The line it places there is what AddProductsToOrder
            // attaches and logs.
            return args.Response.OrderLine;
        }

        /// <summary>
        /// Each call builds a new order line rather than merging into an existing line for the
        /// product. The basket pipeline is skipped.
        /// </summary>
        private IPipelineArgs<AddToBasketRequest, AddToBasketResponse> GetAddToBasketPipelineArgs(PurchaseOrder purchaseOrder, PriceGroup priceGroup, Product product, int quantity)
        {
            var args = new AddToBasketPipelineArgs(
                new AddToBasketRequest(addToExistingOrderLine: false)
                {
                    PriceGroup = priceGroup,
                    Product = product,
                    PurchaseOrder = purchaseOrder,
                    Quantity = quantity,
                    AddToExistingOrderLine = false,
                    ExecuteBasketPipeline = false
                }, new AddToBasketResponse());

            args.Request.Properties["FromZenvaLix"] = false;

            return args;
        }

        private PriceGroup GetPriceGroupOrDefault()
        {
            // When the lookup for the selected value finds nothing, a new PriceGroup holding only
            // the query-string currency is used, so the pipeline still receives a currency.
            var priceGroup = PriceGroup.Get(Convert.ToInt32(PriceGroupDropDown.SelectedValue));

            if (priceGroup == null)
            {
                priceGroup = new PriceGroup
                {
                    Currency = Currency.Get(Convert.ToInt32(Request.QueryString["CurrencyId"]))
                };
            }

            return priceGroup;
        }
    }
}
