/*
 * Fee grid for the payment method being edited. It works only through the parent view's
 * PaymentMethod, Currencies and its Saving and Saved events. At Init, it builds one row per fee
 * plus a blank row for each currency that has no fee yet. During Saving, it stores the fee
 * percentage, empties its row list and bulk-updates the grid. The RowUpdating handler then adds or
 * updates enabled rows' fees on the payment method and removes disabled ones. After Saved, the
 * list is rebuilt and the grid rebound.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Presenters;
    using global::ZenvaLix.Presentation.Views;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Orders;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Presentation.Web.Controls;
    using global::ZenvaLix.Presentation.Web.Umbraco;
    using System.Web.UI.WebControls;

    public partial class EditPaymentMethodPricing : ViewEnabledControl<IEditPaymentMethodView>
    {
        /// <summary>
        /// Rows of the grid: existing fees plus unsaved placeholders for currencies that lack one.
        /// </summary>
        protected IList<PaymentMethodFee> PaymentMethodFees { get; set; }

        /// <summary>
        /// Filled at Init, so the list exists before Load wires the handlers and before View_Saving
        /// clears it.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            this.GetPrices();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Subscribed at Load. The view raises these events from its save click handler, which
            // runs after Load, so the handlers are attached in time.
            this.View.Saving += new System.EventHandler<EntityCommandEventArgs<PaymentMethod>>(this.View_Saving);
            this.View.Saved += new System.EventHandler<EntityCommandEventArgs<PaymentMethod>>(this.View_Saved);
            this.PaymentMethodPricesGridView.RowUpdating += new GridViewUpdateEventHandler(this.PaymentMethodPricesGridView_RowUpdating);
        }

        protected void View_Saving(object sender, EntityCommandEventArgs<PaymentMethod> e)
        {
            if (this.Page.IsValid)
            {
                // decimal.Parse uses the current culture and throws on text that is not a number.
                e.Entity.FeePercent = decimal.Parse(FeePercentageTextBox.Text);
                // Clearing first lets PaymentMethodPricesGridView_RowUpdating, which appends each
                // enabled row's fee, rebuild the list from the grid rows.
                this.PaymentMethodFees.Clear();
                this.PaymentMethodPricesGridView.BulkUpdate();
            }
        }

        protected void View_Saved(object sender, EntityCommandEventArgs<PaymentMethod> e)
        {
            // Rebuilds the rows from the saved entity so the grid shows its current fees.
            this.GetPrices();
            this.PaymentMethodPricesGridView.DataBind();
        }

        protected void PaymentMethodPricesGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            bool Enabled = this.PaymentMethodPricesGridView.GetNewValue<bool>(e.RowIndex, "EnabledCheckBox");
            // An id of 0 marks a placeholder row that has no stored fee.
            int PaymentMethodFeeId = int.Parse(this.PaymentMethodPricesGridView.GetNewValue<string>(e.RowIndex, "PaymentMethodFeeId"));
            if(Enabled)
            {
                PaymentMethodFee attachingPaymentMethodFee;
                int currencyId = int.Parse(this.PaymentMethodPricesGridView.GetNewValue<string>(e.RowIndex, "CurrencyId"));
                int priceGroupId = this.PaymentMethodPricesGridView.GetNewValue<int>(e.RowIndex, "PriceGroupDropDown");
                decimal fee = decimal.Parse(this.PaymentMethodPricesGridView.GetNewValue<string>(e.RowIndex, "PriceTextBox"));
                // A row with no currency or no price group is skipped: no fee is added, changed or
                // removed.
                if(currencyId == 0 || priceGroupId == 0)
                    return;

                // Placeholder rows get a new fee, and stored rows reload theirs by id. The
                // currency, price group and amount are then overwritten from the row.
                if(PaymentMethodFeeId == 0)
                    attachingPaymentMethodFee = new PaymentMethodFee();
                else
                    attachingPaymentMethodFee = PaymentMethodFee.Get(PaymentMethodFeeId);

                attachingPaymentMethodFee.Currency = Currency.Get(currencyId);
                attachingPaymentMethodFee.PriceGroup = PriceGroup.Get(priceGroupId);
                attachingPaymentMethodFee.Fee = fee;
                this.View.PaymentMethod.AddPaymentMethodFee(attachingPaymentMethodFee);
                this.PaymentMethodFees.Add(attachingPaymentMethodFee);
            }
            else
            {
                // Unchecking a stored fee removes it from the method. Unchecking a placeholder
                // does nothing.
                if(PaymentMethodFeeId != 0)
                    this.View.PaymentMethod.PaymentMethodFees.Remove(PaymentMethodFee.Get(PaymentMethodFeeId));
            }
        }

        /// <summary>
        /// Example: with currencies EUR and USD and one stored EUR fee, the list holds that fee
        /// plus a new USD fee with an empty PriceGroup. SingleOrDefault throws if two fees share a
        /// currency.
        /// </summary>
        private void GetPrices()
        {
            this.PaymentMethodFees = View.PaymentMethod.PaymentMethodFees.ToList();
            foreach (var currency in View.Currencies)
            {
                PaymentMethodFee existingFee = this.PaymentMethodFees.SingleOrDefault(p => p.Currency == currency);
                if(existingFee == null)
                {
                    var paymentMethodFee = new PaymentMethodFee()
                                          {
                                              Currency = currency,
                                              PaymentMethod = this.View.PaymentMethod,
                                              PriceGroup = new PriceGroup()
                                          };

                    this.PaymentMethodFees.Add(paymentMethodFee);
                }
            }
        }

        protected void PriceGroupDropDown_DataBound(object sender, EventArgs e)
        {
            // Only SafeDropDownList senders get their pre-bound value applied; any other sender is
            // ignored.
            SafeDropDownList ddl = sender as SafeDropDownList;
            if(ddl != null)
                ddl.SetPreBoundValue();
        }

        protected List<PriceGroup> GetPriceGroupsForCurrency(Currency currency)
        {
            // Returns only the price groups whose currency equals the given one.
            return PriceGroup.All().Where(x => x.Currency == currency).ToList();
        }
    }
}
