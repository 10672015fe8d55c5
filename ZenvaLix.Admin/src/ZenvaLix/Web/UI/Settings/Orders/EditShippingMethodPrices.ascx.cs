/*
 * Edits a shipping method's price for each price group in a bulk-edit grid. Page_Init builds a
 * list with the saved prices plus one unsaved placeholder for each price group that has no price.
 * On Saving, the grid's bulk update runs, and the RowUpdating handler turns each row into adding,
 * updating or removing a ShippingMethodPrice on the view's shipping method. After a save the list
 * is rebuilt and the grid rebound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditShippingMethodPrices : ViewEnabledControl<IEditShippingMethodView>
    {
        protected IList<ShippingMethodPrice> ShippingMethodPrices { get; set; }

        /// <summary>
        /// The price list is built in Init, so it exists before Load binds the grid or a postback
        /// reaches the grid events.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            GetPrices();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            // Attached on every request, like the view events, because subscriptions do not
            // persist across requests.
            ShippingMethodPricesGridView.RowUpdating += ShippingMethodPricesGridView_RowUpdating;

            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        protected void View_Saving(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            if (!Page.IsValid)
            {
                return;
            }

            // The price changes themselves are made in ShippingMethodPricesGridView_RowUpdating,
            // not here.
            ShippingMethodPrices.Clear();
            ShippingMethodPricesGridView.BulkUpdate();
        }

        protected void View_Saved(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            // The list is rebuilt from the saved entity, so rows for newly added prices now show
            // their ids.
            GetPrices();
            ShippingMethodPricesGridView.DataBind();
        }

        /// <summary>
        /// An enabled row with a price group id above zero creates a price (row id 0) or loads the
        /// existing one, then sets its group and amount. A disabled row removes the price only if
        /// it was saved before. Example: an enabled row with id 0, group 3 and text "9.95" adds a
        /// new 9.95 price for group 3.
        /// </summary>
        protected void ShippingMethodPricesGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            var enabled = ShippingMethodPricesGridView.GetNewValue<bool>(e.RowIndex, "EnabledCheckBox");
            var shippingMethodPriceId = int.Parse(ShippingMethodPricesGridView.GetNewValue<string>(e.RowIndex, "ShippingMethodPriceId"));
            if (enabled)
            {
                ShippingMethodPrice shippingMethodPrice;
                var priceGroupId = ShippingMethodPricesGridView.GetNewValue<int>(e.RowIndex, "PriceGroupId");
                // decimal.Parse throws on empty or non-numeric text, and it runs before the price
                // group check below.
                var priceValue = decimal.Parse(ShippingMethodPricesGridView.GetNewValue<string>(e.RowIndex, "PriceTextBox"));
                if(priceGroupId <= 0)
                {
                    return;
                }

                if (shippingMethodPriceId == 0)
                {
                    shippingMethodPrice = new ShippingMethodPrice();
                }
                else
                {
                    shippingMethodPrice = ShippingMethodPrice.Get(shippingMethodPriceId);
                }

                shippingMethodPrice.PriceGroup = PriceGroup.Get(priceGroupId);
                shippingMethodPrice.Price = priceValue;

                View.ShippingMethod.AddShippingMethodPrice(shippingMethodPrice);
            }
            else
            {
                // A disabled placeholder row (id 0) was never saved, so there is nothing to
                // remove.
                if (shippingMethodPriceId != 0)
                {
                    View.ShippingMethod.RemoveShippingMethodPrice(ShippingMethodPrice.Get(shippingMethodPriceId));
                }
            }
        }

        /// <summary>
        /// The grid then has one row for each price group. SingleOrDefault throws if two saved
        /// prices share a price group.
        /// </summary>
        private void GetPrices()
        {
            ShippingMethodPrices = View.ShippingMethod.ShippingMethodPrices.ToList();

            foreach (var priceGroup in View.PriceGroups)
            {
                if (ShippingMethodPrices.SingleOrDefault(p => p.PriceGroup == priceGroup) == null)
                {
                    var shippingMethodPrice = new ShippingMethodPrice();
                    shippingMethodPrice.PriceGroup = priceGroup;
                    shippingMethodPrice.ShippingMethod = View.ShippingMethod;
                    ShippingMethodPrices.Add(shippingMethodPrice);
                }
            }
        }

        protected virtual string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
