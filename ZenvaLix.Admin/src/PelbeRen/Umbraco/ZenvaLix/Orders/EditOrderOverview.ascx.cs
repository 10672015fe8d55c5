/*
 * Renders an order's overview tab. Helper properties and formatters feed repeaters with the
 * order-level properties, the order lines and the order-level discounts. Whether lines may change
 * comes from the order's status and is cached per control. When editable, InitializeTabPage
 * subscribes View_Save to the view's Save event. On save, View_Save walks the order-line repeater,
 * compares each quantity box with the stored line, and saves changed lines with an audit entry.
 * Deleting a line goes through the repeater command, which raises the view's delete events. The
 * tab menu also gets a button that opens a status-change dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Transactions;
using umbraco.BasePages;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.Umbraco.ZenvaLix.Orders
{
    public class EditOrderOverview : ViewEnabledControl<IEditOrderView>, IHasTabPage
    {
        protected Repeater OrderPropertyRepeater;
        protected Repeater OrderLineRepeateren;
        protected Repeater OrderDiscountRepeater;

        /// <summary>
        /// Returns a formated price as a string. {0:N}
        /// </summary>
        protected string GetPrice(object o)
        {
            // A null value prints as zero. The "N" format uses the current culture, so 1234.5
            // becomes "1,234.50" under en-US.
            return o != null ? ((decimal)o).ToString("N") : 0.ToString("N");
        }

        /// <summary>
        /// Returns a list of order lines for the current orders
        /// </summary>
        protected IList<OrderLine> OrderLines
        {
            get { return View.Order.OrderLines.ToList(); }
        }

        /// <summary>
        /// If variant sku is available, then adjust the length
        /// </summary>
        protected string GetVariantSku(object o)
        {
            var orderLine = (o as OrderLine);
            if (orderLine == null) return "";
            if (string.IsNullOrEmpty(orderLine.VariantSku)) return "";
            // For example, VariantSku "RED" yields " - RED", and a line without a variant yields
            // an empty string.
            return " - " + orderLine.VariantSku;
        }

        /// <summary>
        /// Null means the status has not been looked up yet.
        /// </summary>
        private bool? _IsEditable = null;
        /// <summary>
        /// Whether the order lines may be changed for the current order status.
        /// </summary>
        protected bool IsEditable
        {
            get
            {
                if (_IsEditable != null) return (bool)_IsEditable;
                // Computed once per control instance, from the status row whose id matches the
                // order's status.
                _IsEditable = OrderStatus.SingleOrDefault(a => a.OrderStatusId == View.Order.OrderStatusId).AllowOrderEdit;
                return (bool)_IsEditable;
            }
        }

        /// <summary>
        /// Returns a list of order properties for the current orders.
        /// This doesnt take into consideration the ordered properties, because it gets tricky displaying/handling these.
        /// </summary>
        protected IList<OrderProperty> OrderProperties
        {
            // Properties carrying an OrderLineId belong to a single line and are left out here.
            get { return View.Order.OrderProperties.Where(x => !x.OrderLineId.HasValue).ToList(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the country of the selected address
        /// </summary>
        protected Country GetCountry(OrderAddress address)
        {
            return address.Country;
        }

        /// <summary>
        /// Returns the value formatted as a currency amount.
        /// </summary>
        protected string Format(decimal? value)
        {
            return value.ToCurrencyAmount();
        }

        protected void OrderLineRepeateren_ItemCommand(object sender, RepeaterCommandEventArgs e)
        {
            // Delete commands are ignored when the order status forbids editing.
            if (!IsEditable) return;
            if (string.IsNullOrEmpty(e.CommandArgument.ToString())) return;
            int orderLineId;
            // The command argument must be the order line id as an integer. Otherwise nothing
            // happens.
            if (!int.TryParse(e.CommandArgument.ToString(), out orderLineId)) return;
            OrderLine orderLine = OrderLine.SingleOrDefault(a => a.OrderLineId == orderLineId);
            var commandArgs = new EntityCommandEventArgs<OrderLine>(orderLine);
            // The deleting notification is raised before the delete, using the same argument
            // object.
            View.RaiseDeletingOrderLine(commandArgs);
            View.RaiseDeleteOrderLine(commandArgs);
            View.RaiseDeleteOrderLine(commandArgs);
        }

        protected void OrderLineRepeateren_DataBound(object sender, RepeaterItemEventArgs e)
        {
            ImageButton imbDelete = e.Item.FindControl("imbDelete") as ImageButton;
            if (imbDelete == null) return;
            // A false result from the confirm dialog cancels the delete postback.
            imbDelete.Attributes.Add("onclick", string.Format("return confirm('{0}')", GetLocalResourceObject("ConfirmDeleteOrderLine")));
        }

        public void InitializeTabPage(umbraco.uicontrols.TabPage tabPage)
        {
            // The save handler is attached only when editable, and View_Save checks again when it
            // runs.
            if (IsEditable)
            {
                View.Save += new System.EventHandler<EntityCommandEventArgs<PurchaseOrder>>(View_Save);
            }


            var changeStatus = tabPage.Menu.NewImageButton();
            // Opens the status dialog for this order's id in a 500 by 275 modal.
            changeStatus.Attributes.Add("onclick",
                JavaScriptFactory.OpenModalFunction("zenvalix/orders/changeorderstatus.aspx?id=" + base.View.Order.OrderId,
                                                    "Change Order status",
                                                    500,
                                                    275));
            changeStatus.ToolTip = "Change Status";
            changeStatus.ImageUrl = "/umbraco/images/editor/propertiesnew.gif";
        }

        public bool ShowTab
        {
            get { return true; }
        }

        private void View_Save(object sender, EntityCommandEventArgs<PurchaseOrder> e)
        {
            if (!IsEditable)
                return;

            // The order service is used here only to write audit trail entries.
            var auditLogger = ObjectFactory.Instance.Resolve<IOrderService>();
            foreach (RepeaterItem repeaterItem in OrderLineRepeateren.Items)
            {
                HiddenField orderlineHidden = repeaterItem.FindControl("OrderLineId") as HiddenField;
                // A break here stops processing all remaining rows, not just this one.
                if (orderlineHidden == null)
                    break;

                TextBox quantity = repeaterItem.FindControl("Quantity") as TextBox;
                if (quantity == null)
                    break;

                int orderline;
                if (!int.TryParse(orderlineHidden.Value, out orderline))
                    break;

                var existingOrderLine = View.Order.OrderLines.SingleOrDefault(a => a.OrderLineId == orderline);
                
                var quant = 0;
                // Non-numeric text puts back the stored quantity and ends the loop. For example,
                // "abc" in the second row leaves every later row unsaved.
                if (!int.TryParse(quantity.Text, out quant))
                {
                    //not a number - set back to old value
                    quantity.Text = existingOrderLine.Quantity.ToString();
                    break;
                }

                if (existingOrderLine.Quantity != quant)
                {
                    // The audit text records name, old and new quantity, for example "Shirt: 2 =>
                    // 5".
                    string auditformat = string.Format("{0}: {1} => {2}", existingOrderLine.ProductName, existingOrderLine.Quantity, quant);
                    existingOrderLine.Quantity = quant;
                    existingOrderLine.Save();
                    auditLogger.AddAuditTrail(View.Order, auditformat);
                }
            }
        }

        public IEnumerable<Discount> GetOrderDiscount(IEnumerable<Discount> discounts)
        {
            // Order-level discounts are those linked to no order line.
            return discounts.Where(x => x.OrderLines.Count == 0);
        }

        public string GetUnitPriceTdValue(object unitPriceObj, object unitDiscountObj)
        {

            decimal unitPrice;
            if (unitPriceObj == null || !decimal.TryParse(unitPriceObj.ToString(), out unitPrice))
                return "";

            decimal unitDiscount;
            // With price 100 and discount 15, this shows 100 struck through followed by 85. A
            // discount that is missing, zero or not a number shows the plain price. A missing
            // price gives an empty string.
            if (unitDiscountObj != null && decimal.TryParse(unitDiscountObj.ToString(), out unitDiscount) && unitDiscount != 0)
                return "<span style='text-decoration:line-through'>" + Format(unitPrice) + "</span> " + Format(unitPrice - unitDiscount);
            else
                return Format(unitPrice);
        }

        /// <summary>
        /// The counter keeps growing across calls for the control's lifetime, so the first row gets
        /// listEven and rows then alternate.
        /// </summary>
        private int _rowCounter = 0;
        public string GetRowClass()
        {
            int tmp = _rowCounter;
            _rowCounter++;
            return tmp % 2 == 0 ? "listEven" : "listOdd";
        }

        protected string GetDiscountName(Discount discount)
        {
            IList<string> logIndices = new List<string>();

            if (!string.IsNullOrEmpty(discount.CampaignName)) logIndices.Add(discount.CampaignName);
            if (!string.IsNullOrEmpty(discount.CampaignItemName)) logIndices.Add(discount.CampaignItemName);
            if (!string.IsNullOrEmpty(discount.Description)) logIndices.Add(discount.Description);

            // Only non-empty parts are joined, in the order campaign, item, description. For
            // example, "Summer - Shirts - 10% off".
            return String.Join(" - ", logIndices.ToArray());
        }

        /// <summary>
        /// Only Show a details icon on orderlines that have discounts or properties linked with it
        /// </summary>
        /// <param name="orderLine">the queried orderline</param>
        protected bool OrderLineDetailsAvailable(OrderLine orderLine)
        {
            // True when the line has at least one discount or at least one property attached.
            return (orderLine.Discounts.Count() > 0 || orderLine.OrderProperties.Count() > 0);
        }

    }
}
