/*
 * Lists the order's discounts in a repeater, lets editors change their amounts and texts, delete
 * them and add new ones. Editability combines the order status's AllowOrderEdit flag with the
 * security service's per-order check. When editable at init, the control subscribes to the view's
 * Save event, so a page save runs OrderSaved, which reads each repeater row, sanitizes the texts,
 * writes an audit entry when an amount changes and saves the discount. Deletion raises the view's
 * three discount events, while the add command attaches a new discount, records an audit entry,
 * runs the SaveOrder pipeline and rebinds. The remaining helpers format values for the markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Pipelines;
using static ZenvaLix.Presentation.Resources;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Transactions;
using ZenvaLix.Runtime;

namespace ZenvaLix.Web.UI.Orders
{
    using System.Web.UI;
    using System.Web.UI.WebControls;


    public class EditOrderDiscounts : ViewEnabledControl<IEditOrderView>, ISection
    {
        /// <summary>
        /// Caches only the status flag after the first IsEditable read; the security check is
        /// repeated on every call.
        /// </summary>
        private bool? _IsEditable = null;

        protected Repeater DiscountRepeater;

        protected IList<Discount> Discounts
        {
            get
            {
                // Builds a new list on each access, so changes to the list do not affect the
                // order.
                return base.View.Order.Discounts.ToList();
            }
        }
        protected string GetPrice(object o)
        {
            // The object must be a boxed decimal; 5m gives "5.00", and 0.5m gives ".50" because
            // '#' drops the leading zero.
            var val = (decimal)o;
            return val.ToString("#.00");
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Subscribing during init, before the button click is handled later in the postback,
            // makes OrderSaved run inside the page's Save event.
            if (IsEditable)
                base.View.Save += View_Save;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Binds only on the first request; on postback the repeater rows come back from view
            // state, so OrderSaved reads the posted values rather than freshly bound data.
            if (!IsPostBack)
            {
                DataBind();
            }
        }

        public int VisibleOrderDiscountText(int discountId)
        {
            // Single throws unless exactly one discount on the order has this id.
            var adornerCount = base.View
                .Order
                .Discounts.Single(x => x.DiscountId == discountId)
                .OrderLines.ToList()
                .Count();

            // Returns 0 when the discount is attached to any order line, otherwise the id itself:
            // id 7 with two lines gives 0, and id 7 with none gives 7.
            return adornerCount != 0 ? 0 : discountId;
        }

        protected string GetVariantSku(object o)
        {
            OrderLine line = o as OrderLine;

            if (line == null)
            {
                return "";
            }

            if (string.IsNullOrEmpty(line.VariantSku))
            {
                return "";
            }

            // A line with sku "RED-L" yields " - RED-L"; a null, empty or non-OrderLine input
            // yields an empty string.
            return " - " + line.VariantSku;
        }

        protected bool IsEditable
        {
            get
            {
                ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

                if (_IsEditable.HasValue)
                    return _IsEditable.Value && securityService.CanEditPurchaseOrder(base.View.Order);

                // Looks up the entry in OrderStatus that matches the order's status and caches its
                // AllowOrderEdit flag.
                _IsEditable = OrderStatus.SingleOrDefault(x => x == View.Order.OrderStatus).AllowOrderEdit;

                return _IsEditable.Value && securityService.CanEditPurchaseOrder(base.View.Order);
            }

        }

        protected string Format(decimal? value)
        {
            return value.ToCurrencyAmount();
        }

        protected void DiscountRepeater_ItemCommand(object sender, RepeaterCommandEventArgs e)
        {
            // Commands are ignored when the order cannot be edited, whatever the markup rendered.
            if (!IsEditable)
                return;

            if (String.IsNullOrEmpty(e.CommandArgument.ToString()))
                return;

            int discountId;
            // The command argument must parse as an integer discount id; anything else ends the
            // handler.
            if (!Int32.TryParse(e.CommandArgument.ToString(), out discountId))
                return;

            // Looks up the id through Discount.SingleOrDefault rather than the order's own
            // discounts, so args may carry null when nothing matches.
            var args = new EntityCommandEventArgs<Discount>(Discount.SingleOrDefault(x => x.DiscountId == discountId));

            base.View.RaiseDeletingDiscount(args);
            base.View.RaiseDeleteDiscount(args);
            base.View.RaiseDeletedDiscount(args);
        }

        protected void DiscountRepeater_DataBound(object sender, RepeaterItemEventArgs e)
        {
            ImageButton btnDelete = e.Item.FindControl("imbDelete") as ImageButton;

            if (btnDelete == null) return;

            // When the confirm dialog is cancelled, returning false from onclick stops the delete
            // postback.
            btnDelete.Attributes.Add("onclick", string.Format("return confirm('{0}')", base.GetLocalResourceObject("ConfirmDeleteOrderLine")));
        }

        public IList<ICommand> GetCommands()
        {
            var commands = new List<ICommand>();

            if (IsEditable)
            {
                commands.Add(new ImageCommand(x =>
                {
                    Discount discount = new Discount();

                    // With differentiated tax, the same new discount object is also attached to
                    // every order line before being added to the order.
                    if (base.View.Order.UsesDifferentiatedTax())
                    {
                        base.View.Order.OrderLines.ForEach(orderline =>
                         {
                             orderline.AddDiscount(discount);
                         });
                    }
                    base.View.Order.AddDiscount(discount);
                    ObjectFactory.Instance.Resolve<IOrderService>().AddAuditTrail(base.View.Order, "Added Discount.");
                    // Persists through the "SaveOrder" pipeline, then rebinds so the new row
                    // appears at once.
                    PipelineFactory.Create<PurchaseOrder>("SaveOrder").Execute(base.View.Order);
                    DataBind();
                })
                {
                    Icon = Images.Menu.Create,
                    Text = "Add discount"
                });
            }

            return commands;
        }

        public bool Show
        {
            get
            {
                return true;
            }
        }

        void View_Save(object sender, EntityCommandEventArgs<PurchaseOrder> e)
        {
            OrderSaved();
        }

        private void OrderSaved()
        {
            if (!IsEditable)
                return;

            var orderService = ObjectFactory.Instance.Resolve<IOrderService>();

            // Each row must contain the hidden id field and the four text boxes looked up below.
            foreach (RepeaterItem item in DiscountRepeater.Items)
            {
                int discountId;

                var HiddenField1 = item.FindControl("DiscountId") as HiddenField;
                if (HiddenField1 == null)
                    return;

                var AmountOffTotalTextBox = item.FindControl("AmountOffTotal") as TextBox;
                if (AmountOffTotalTextBox == null)
                    return;

                var CampaignName = item.FindControl("CampaignNameTextBox") as TextBox;
                if (CampaignName == null)
                    return;

                var CampaignItemName = item.FindControl("CampaignItemNameTextBox") as TextBox;
                if (CampaignItemName == null)
                    return;

                var Description = item.FindControl("DescriptionTextBox") as TextBox;
                if (Description == null)
                    return;

                if (!Int32.TryParse(HiddenField1.Value, out discountId))
                    return;

                var discount = base.View.Order.Discounts.SingleOrDefault(x => x.DiscountId == discountId);

                decimal newTotal;

                // An unparseable amount such as "abc" puts the stored amount back in the box and
                // ends processing.
                if (!decimal.TryParse(AmountOffTotalTextBox.Text, out newTotal))
                {
                    AmountOffTotalTextBox.Text = discount.AmountOffTotal.ToString();
                    return;
                }

                //Security
                discount.CampaignName = TextSanitizer.SanitizeInput(CampaignName.Text);
                discount.CampaignItemName = TextSanitizer.SanitizeInput(CampaignItemName.Text);
                discount.Description = TextSanitizer.SanitizeInput(Description.Text);

                // Log changes
                if (discount.AmountOffTotal != newTotal)
                {
                    var message = string.Format("Discount modified: {0}: {1} => {2}.", TextSanitizer.SanitizeInput(discount.GetFullName()), discount.AmountOffTotal, newTotal);
                    // Assigned after the message is built so the message still holds the old
                    // amount.
                    discount.AmountOffTotal = newTotal;
                    orderService.AddAuditTrail(base.View.Order, message);
                }
                
                // Saved for every processed row, even when nothing changed.
                discount.Save();
            }
        }

        protected virtual string TextSanitizeOutput(string text)
        {
            return base.TextSanitizer.SanitizeOutput(text);
        }

        public string GetUnitPriceTdValue(object unitPriceObj, object unitDiscountObj)
        {
            decimal unitPrice;

            //If it cant be parsed return empty string
            if (unitPriceObj == null || !decimal.TryParse(unitPriceObj.ToString(), out unitPrice))
            {
                return string.Empty;
            }
            decimal unitDiscount;

            //UnitDiscount can be parsed and is not 0
            if (unitDiscountObj != null && decimal.TryParse(unitDiscountObj.ToString(), out unitDiscount) && unitDiscount != 0)
            {
                return "<span style='text-decoration:line-through'>" + Format(unitPrice) + "</span> " + Format(unitPrice - unitDiscount);
            }

            return Format(unitPrice);
        }

        /// <summary>
        /// Persists for the lifetime of the control instance, so each call moves on by one and the
        /// first call gives "listOdd".
        /// </summary>
        private int _rowCounter = 0;

        public string GetRowClass()
        {
            return (++_rowCounter)%2!=0 ? "listOdd" : "listEven";
        }

        protected string FormatDiscount(decimal? value)
        {
            // Negates the value so discounts show as negative amounts; null stays null before
            // formatting.
            return (value * -1).ToCurrencyAmount();
        }
    }
}
