/*
 * Shows an order's discounts in a repeater inside the order editor and lets staff change each
 * discount's amount off total or delete a discount. Both actions depend on IsEditable, which is
 * read once from the order's status and then cached. Saving goes through View_Save, which
 * InitializeTabPage attaches only for editable orders. The other members are helpers that the
 * markup calls while binding rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelbeRen.UI;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Domain;
using ZenvaLix.Constants;
using ZenvaLix.Transactions;
using ZenvaLix.Steps;
using ZenvaLix.Extensions;
using ZenvaLix.Search;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Orders
{
    public class EditOrderDiscounts : ViewEnabledControl<IEditOrderView>, IHasTabPage
    {
        protected Repeater DiscountRepeater;

        /// <summary>
        /// The format "#.00" always gives two decimals but no leading zero, so 12.3 becomes "12.30"
        /// and 0.5 becomes ".50"; o must be a boxed decimal or the cast throws.
        /// </summary>
        protected string GetPrice(object o)
        {
            return ((decimal)o).ToString("#.00");
        }

        protected IList<Discount> Discounts { get { return View.Order.Discounts.ToList(); } }

        /// <summary>
        /// Returns the discount id when the discount has no order lines and 0 otherwise, so id 7
        /// with no lines gives 7; Single throws unless exactly one discount on the order has that
        /// id.
        /// </summary>
        public int VisibleOrderDiscountText(int discountId)
        {
            var orderLines = View.Order.Discounts.Single(x => x.DiscountId == discountId).OrderLines.ToList();
            return (orderLines.Count() == 0 ? discountId : 0);
        }

        protected string GetVariantSku(object o)
        {
            OrderLine orderLine = o as OrderLine;
            if (orderLine == null) 
                return "";
            if (String.IsNullOrEmpty(orderLine.VariantSku)) 
                return "";
            return " - " + orderLine.VariantSku;
        }

        /// <summary>
        /// Caches IsEditable so the status lookup runs at most once per control instance.
        /// </summary>
        private bool? _IsEditable;
        protected bool IsEditable { 
            get
            {
                if (_IsEditable.HasValue)
                    return _IsEditable.Value;

                // Editability is the AllowOrderEdit flag of the status whose id matches the
                // order's current status.
                _IsEditable =  OrderStatus.SingleOrDefault(a => a.OrderStatusId == View.Order.OrderStatusId).AllowOrderEdit;

                return _IsEditable.Value;
            }
        }

        protected string Format(decimal? value)
        {
            return value.ToCurrencyAmount();
        }

		/// <summary>
		/// Ignores the command when the order cannot be edited or the argument is not an integer
		/// discount id; otherwise it looks up the discount and raises the view's delete events with
		/// it.
		/// </summary>
		protected void DiscountRepeater_ItemCommand(object sender, RepeaterCommandEventArgs e)
		{
			if (!IsEditable)
				return;

			if (String.IsNullOrEmpty(e.CommandArgument.ToString()))
				return;

			int discountId;
			if (!int.TryParse(e.CommandArgument.ToString(), out discountId))
				return;

			Discount discount = Discount.SingleOrDefault(x => x.DiscountId == discountId);

			EntityCommandEventArgs<Discount> commandEventArgs = new EntityCommandEventArgs<Discount>(discount);
            View.RaiseDeletingDiscount(commandEventArgs);
            View.RaiseDeleteDiscount(commandEventArgs);
            View.RaiseDeleteDiscount(commandEventArgs);
		}

        /// <summary>
        /// Returning false from confirm cancels the postback, so ItemCommand runs only after the
        /// user agrees.
        /// </summary>
        protected void DiscountRepeater_DataBound(Object sender, RepeaterItemEventArgs e)
        {
            var imbDelete = e.Item.FindControl("imbDelete") as ImageButton;
            if (imbDelete == null)
                return;
            imbDelete.Attributes.Add("onclick", string.Format("return confirm('{0}')", GetLocalResourceObject("ConfirmDeleteOrderLine")));
        }        

        #region IHasTabPage Members

        public void InitializeTabPage(umbraco.uicontrols.TabPage tabPage)
        {
            if(IsEditable)
                View.Save += new EventHandler<EntityCommandEventArgs<PurchaseOrder>>(View_Save);
        }

        public bool ShowTab
        {
            get
            {
                return true;
            }
        }

        void View_Save(object sender, EntityCommandEventArgs<PurchaseOrder> e)
        {
            if (!IsEditable)
                return;

            IOrderService orderService = ObjectFactory.Instance.Resolve<IOrderService>();
            
            // Rows are handled in order, and a missing control or an id or amount that does not
            // parse ends the loop, so earlier rows keep their saved changes and later rows are
            // skipped.
            foreach (RepeaterItem repeaterItem in DiscountRepeater.Items)
            {
                HiddenField hf = repeaterItem.FindControl("DiscountId") as HiddenField;
                if (hf == null)
                    break;

                TextBox tb = repeaterItem.FindControl("AmounfOffTotal") as TextBox;
                if (tb == null)
                    break;

                int discountId;
                if (!int.TryParse(hf.Value, out discountId))
                    break;

                decimal tbAmount;
                var discount = View.Order.Discounts.SingleOrDefault(x => x.DiscountId == discountId);

                // Puts the stored amount back into the text box, so the page shows the value that
                // is saved.
                if (!decimal.TryParse(tb.Text, out tbAmount))
                {
                    tb.Text = discount.AmountOffTotal.ToString();
                    break;
                }

                // Only changed amounts are saved and audited, with a message such as "Campaign -
                // Item - Description: 10 => 5".
                if (discount.AmountOffTotal != tbAmount)
                {
                    string updatedMessage = string.Format("{0}: {1} => {2}", discount.CampaignName + " - " + discount.CampaignItemName + " - " + discount.Description,
                                                                                discount.AmountOffTotal, tbAmount);

                    discount.AmountOffTotal = tbAmount;
                    discount.Save();
                    orderService.AddAuditTrail(View.Order, updatedMessage);
                }
            }
        }

        #endregion

        /// <summary>
        /// With price 20 and discount 5 the cell shows 20 struck through, then 15; a zero or
        /// unparsable discount shows only the price, and a null or unparsable price gives "".
        /// </summary>
        public string GetUnitPriceTdValue(object unitPriceObj, object unitDiscountObj)
        {
            decimal unitPrice;
            if ( unitPriceObj == null || !decimal.TryParse(unitPriceObj.ToString(), out unitPrice) )
                return "";

            decimal unitDiscount;
            if(unitDiscountObj != null && decimal.TryParse(unitDiscountObj.ToString(), out unitDiscount) && unitDiscount != 0)
                return "<span style='text-decoration:line-through'>" + Format(unitPrice) + "</span> " + Format(unitPrice - unitDiscount);
            return Format(unitPrice);
        }

        private int _rowCounter = 0;

        /// <summary>
        /// The counter belongs to the control instance, so successive calls alternate: the first
        /// gives listOdd and the second listEven.
        /// </summary>
        public string GetRowClass()
        {
            _rowCounter++;
            return ((_rowCounter % 2) == 0 ? "listEven" : "listOdd");
        }
    }
}
