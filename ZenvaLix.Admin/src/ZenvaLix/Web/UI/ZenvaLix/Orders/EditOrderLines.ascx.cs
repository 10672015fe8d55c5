/*
 * Control that lists one shipment's order lines in a repeater and applies the user's edits when
 * the order view raises Saving. Page_Load binds the order's lines whose Shipment is this Shipment.
 * GetOrderLineIdsHiddenField renders a hidden field named Shipment_{id}_OrderLines that holds the
 * comma-separated line ids. On save, that field is read back, every listed line is attached to
 * this shipment, and moves from other shipments are audited. Quantity edits in the repeater rows
 * are then saved and audited. Delete commands are forwarded to the view as deleting, delete and
 * deleted events, and the remaining helpers format prices, SKUs and discount names for the markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Security;
using ZenvaLix.Transactions;


namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
	public partial class EditOrderLines : ViewEnabledControl<IEditOrderView>
	{
		/// <summary>
		/// Holds the lines this shipment had before the save; View_Saving compares against this to
		/// detect moved lines, then replaces it with the posted list.
		/// </summary>
		public ICollection<OrderLine> OrderLines { get; set; }
		public int ShipmentId { get; set; }
		public Shipment Shipment { get; set; }
		private bool _isEditable = false;

		public bool IsEditable 
		{
			get { return _isEditable; }
			set
			{
				_isEditable = value;
			}
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Subscribed once per request during init, so the save handler is in place before
			// later page events run.
			View.Saving += View_Saving;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// Bound on every load, postbacks included, so the rows reflect the order as loaded in
			// this request.
			OrderLineRepeater.DataSource = View.Order.OrderLines.Where(x => x.Shipment == this.Shipment);
			OrderLineRepeater.DataBind();
		}

		private void View_Saving(object sender, EntityCommandEventArgs<PurchaseOrder> e)
		{
			// Read-only shipments keep their lines and quantities unchanged.
			if (!IsEditable)
				return;

			// Update order line collection on shipment.
			string[] selectedOrderLines = Request.Form.Get("Shipment_" + ShipmentId + "_OrderLines")
				.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			// Example: a posted value "12,15," splits into "12" and "15"; RemoveEmptyEntries drops
			// the empty tail.
			List<OrderLine> orderLines = new List<OrderLine>();

			// Audit entries are collected here and written only after the loop.
			List<string> auditTrailEntries = new List<string>();
			foreach (var orderLineId in selectedOrderLines)
			{
				if (!String.IsNullOrEmpty(orderLineId))
				{
					int identifier = Convert.ToInt32(TextSanitizer.SanitizeInput(orderLineId));
					var orderLine = View.Order.OrderLines.SingleOrDefault(x => x.OrderLineId == identifier);
					// A line that was not in this shipment's previous list has moved here.
					// Shipment numbers are 1-based positions in the order's shipment list, so
					// index 0 is written as #1.
					if (orderLine != null && !this.OrderLines.Contains(orderLine))
					{
						auditTrailEntries.Add(string.Format("Order line: {0}, moved from shipment #{1} to shipment #{2}.", orderLine.ProductName, (View.Order.Shipments.ToList().IndexOf(orderLine.Shipment) + 1), (View.Order.Shipments.ToList().IndexOf(this.Shipment) + 1)));
					}
					// Every listed line is attached to this shipment, whether it is newly moved or
					// already here.
					Shipment.AddOrderLine(orderLine);
					orderLines.Add(orderLine);
				}
			}

			foreach (var auditTrailEntry in auditTrailEntries)
			{
				ObjectFactory.Instance.Resolve<IOrderService>().AddAuditTrail(View.Order, auditTrailEntry);
			}

			// The posted list replaces both the control's and the shipment's collection, so lines
			// missing from the post drop out of this shipment's list.
			OrderLines = orderLines;
			this.Shipment.OrderLines = OrderLines;

			// Update each order line with new quantities
			IOrderService orderService = ObjectFactory.Instance.Resolve<IOrderService>();
			// Each row carries Quantity, OldQuantity and OrderLineId controls. A missing control,
			// an unparsable id or an unparsable old quantity ends processing for this row and all
			// later rows.
			foreach (RepeaterItem item in OrderLineRepeater.Items)
			{
				TextBox tbQuantity = item.FindControl("Quantity") as TextBox;
				if (tbQuantity == null)
					return;
				HiddenField hfOldQuantity = item.FindControl("OldQuantity") as HiddenField;
				if (hfOldQuantity == null)
					return;
				HiddenField hfOrderLineId = item.FindControl("OrderLineId") as HiddenField;
				if (hfOrderLineId == null)
					return;

				// Sanity checks done. Ready to go..
				int orderLineId;
				if (!int.TryParse(hfOrderLineId.Value, out orderLineId))
					return;

				// Rows are matched against the posted list, so a row whose line has moved to
				// another shipment is skipped.
				OrderLine orderLine = OrderLines.SingleOrDefault(a => a.OrderLineId == orderLineId);
				if (orderLine != null)
				{
					// Old quantity is the current quantity (in the database).
					int oldQuantity;
					if (!int.TryParse(hfOldQuantity.Value, out oldQuantity))
						return;

					// New quantity provided by the user
					int newQuantity;
					if (!int.TryParse(tbQuantity.Text, out newQuantity))
					{
						// Fails badly, just set the database value in the textbox
						tbQuantity.Text = orderLine.Quantity.ToString();
						return;
					}

					if (orderLine.Quantity != newQuantity)
					{
						// The line is updated only if its current quantity still equals the value
						// rendered into OldQuantity. Example: old 2, new 5, current 2 means the
						// change is saved and audited as "2 => 5"; if the current quantity is 3,
						// the edit is dropped.
						if (orderLine.Quantity == oldQuantity)
						{
							// Quantity has been changed so update it
							orderLine.Quantity = newQuantity;
							// The line is saved right away, separately from the order's own save.
							orderLine.Save();

							orderService.AddAuditTrail(
								View.Order, string.Format("Changed quantity {0} {1}: {2} => {3}.", orderLine.GetSku(), orderLine.ProductName, oldQuantity, newQuantity)
							);
						}
					}
				}
			}
		}

		protected string GetPrice(object o)
		{
			// A null value prints as zero in the "N" format, for example "0.00" under the
			// invariant culture.
			if (o == null)
				return decimal.Zero.ToString("N");

			// The cast throws if o is a boxed value of any type other than decimal.
			return ((decimal)o).ToString("N");
		}

		protected string GetVariantSku(object o)
		{
			OrderLine orderLine = o as OrderLine;
			if (orderLine == null)
				return "";

			if (string.IsNullOrEmpty(orderLine.VariantSku))
				return "";

			// Example: VariantSku "XL" yields " - XL", and an empty SKU yields an empty string.
			return " - " + orderLine.VariantSku;
		}

		protected Country GetCountry(OrderAddress address)
		{
			return address.Country;
		}

		protected string Format(decimal? value)
		{
			return value.ToCurrencyAmount();
		}

		protected bool GetIsEditable()
		{
			return IsEditable;
		}

		protected void OrderLineRepeateren_ItemCommand(object sender, RepeaterCommandEventArgs e)
		{

			// Delete commands are ignored on read-only shipments.
			if(!IsEditable)
				return;

			// check if commandargument contains proper data before trying to delete it.
			int orderId;

			// CommandArgument holds an OrderLineId despite the variable name; empty or non-numeric
			// arguments are ignored.
			if(string.IsNullOrEmpty(e.CommandArgument.ToString()))
				return;

			if(!int.TryParse(e.CommandArgument.ToString(), out orderId))
				return;


			// fetching orderline and raising deleted event
			EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.OrderLine> args = new EntityCommandEventArgs<OrderLine>(View.Order.OrderLines.SingleOrDefault(a => a.OrderLineId == orderId));

			// All three events share the same args and are raised in the order deleting, delete,
			// deleted.
			View.RaiseDeletingOrderLine(args);
			View.RaiseDeleteOrderLine(args);
			View.RaiseDeletedOrderLine(args);
		}

		protected void OrderLineRepeateren_DataBound(object sender, RepeaterItemEventArgs e)
		{
			var imbDelete = e.Item.FindControl("imbDelete") as ImageButton;
			if (imbDelete == null)
				return;

			// The browser confirm returns false when the user cancels, and returning false from
			// onclick stops the postback.
			imbDelete.Attributes.Add("onclick", string.Format("return confirm('{0}')",GetLocalResourceObject("ConfirmDeleteOrderLine")));
		}

		public IEnumerable<Discount> GetOrderDiscount(IEnumerable<Discount> discounts)
		{
			// Order-level discounts are the ones attached to no order line.
			return discounts.Where(x => x.OrderLines.Count == 0);
		}

		public string GetUnitPriceTdValue(object unitPriceObj, object unitDiscountObj)
		{
			decimal unitPrice;
			// Values are round-tripped through ToString and decimal.TryParse, both using the
			// current culture.
			if (unitPriceObj == null || !decimal.TryParse(unitPriceObj.ToString(), out unitPrice))
				return "";

			decimal unitDiscount;
			// Example: price 10 with discount 2 renders a struck-through 10 followed by 8; a zero
			// or missing discount renders just 10.
			if (unitDiscountObj != null && decimal.TryParse(unitDiscountObj.ToString(), out unitDiscount))
				if (unitDiscount != decimal.Zero)
						return "<span style='text-decoration:line-through'>" + Format(unitPrice) + "</span> "
								+ Format(unitPrice - unitDiscount);
					
			return Format(unitPrice);
		}

		protected string GetDiscountName(Discount discount)
		{
			
			IList<string> discountName = new List<string>();
			if (!string.IsNullOrEmpty(discount.CampaignName))
			{
				discountName.Add(discount.CampaignName);
			}
			if (!string.IsNullOrEmpty(discount.CampaignItemName))
			{
				discountName.Add(discount.CampaignItemName);
			}

			if (!string.IsNullOrEmpty(discount.Description))
			{
				discountName.Add(discount.Description);
			}
			// Example: campaign "Summer", item "10% off" and no description give "Summer - 10%
			// off"; if all three are empty, the result is an empty string.
			return string.Join(" - ", discountName.ToArray());
		}

		protected bool OrderLineDetailsAvailable(OrderLine orderLine)
		{
			// Details exist when the line has at least one discount or at least one order
			// property.
			return orderLine.Discounts.Count() > 0 || orderLine.OrderProperties.Count() > 0;

		}

		protected string GetOrderLineIdsHiddenField()
		{
			// Example: ids 3, 7 and 9 give "3,7,9". Aggregate throws on an empty sequence, which
			// is why Any is checked first.
			string value = OrderLines.Any() ? OrderLines.Select(x => x.OrderLineId.ToString()).Aggregate((a, b) => a + "," + b) : "";

			// The id and name match the key that View_Saving reads from Request.Form, which ties
			// the rendered list to the save.
			return "<input type=\"hidden\" id=\"Shipment_" + ShipmentId + "_OrderLines\" name=\"Shipment_" + ShipmentId + "_OrderLines\" value=\"" + value + "\" />";
		}

		protected virtual string SanitizeOutput(string text)
		{
			return TextSanitizer.SanitizeOutput(text);
		}

	}
}
