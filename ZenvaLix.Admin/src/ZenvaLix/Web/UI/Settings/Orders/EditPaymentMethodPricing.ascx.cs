/*
 * A user control that edits a payment method's fee percentage and its per-price-group fees in a
 * bulk edit grid. Page_Init builds PaymentMethodFees from the stored fees, adding an unsaved
 * placeholder for each price group that has none, so each group gets a row. On Saving it parses
 * the percentage, clears the list and calls the grid's BulkUpdate; grid row updates go through
 * PaymentMethodPricesGridView_RowUpdating. That handler adds or updates an enabled row's fee, or
 * removes a stored fee whose row is disabled. After Saved, the list is rebuilt and the grid
 * rebound.
 */
namespace ZenvaLix.Web.UI.Settings.Orders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Presenters.Settings.Orders;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Orders;
    using global::ZenvaLix.Presentation.Web.Controls;
    using global::ZenvaLix.Web.UI.Controls;

    public partial class EditPaymentMethodPricing : ViewEnabledControl<IEditPaymentMethodView>
    {
        protected TextBox FeePercentageTextBox;
        protected BulkEditGridView PaymentMethodPricesGridView;
        protected IList<PaymentMethodFee> PaymentMethodFees { get; set; }

        protected void Page_Init(object sender, EventArgs e)
        {
            // The fee list is built in Init so it is populated before Page_Load binds and before
            // the save handlers use it.
            this.GetPrices();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.View.Saving += View_Saving;
            this.View.Saved += View_Saved;
            // All three handlers are subscribed on each load, postbacks included, so they fire for
            // events raised later in this request.
            PaymentMethodPricesGridView.RowUpdating += PaymentMethodPricesGridView_RowUpdating;

            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        void View_Saving(object sender, EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.PaymentMethod> e)
        {
            if (!Page.IsValid)
            {
                return;
            }

            // decimal.Parse uses the current culture and throws on blank or non-numeric text; the
            // only guard before it is Page.IsValid.
            e.Entity.FeePercent = decimal.Parse(FeePercentageTextBox.Text);
            // The list is cleared so that afterwards it holds only the fees re-added by enabled
            // rows during the bulk update.
            this.PaymentMethodFees.Clear();
            this.PaymentMethodPricesGridView.BulkUpdate();
        }

        void View_Saved(object sender, EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.PaymentMethod> e)
        {
            this.GetPrices();
            PaymentMethodPricesGridView.DataBind();
        }

        void PaymentMethodPricesGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            var enabled = PaymentMethodPricesGridView.GetNewValue<bool>(e.RowIndex, "EnabledCheckBox");
            // A fee id of 0 marks a row whose fee is not yet stored, such as a placeholder from
            // GetPrices.
            var paymentMethodFeeId = int.Parse(PaymentMethodPricesGridView.GetNewValue<string>(e.RowIndex, "PaymentMethodFeeId"));
            
            if (enabled)
            {
                PaymentMethodFee paymentMethodFee;
                var priceGroupId = this.PaymentMethodPricesGridView.GetNewValue<int>(e.RowIndex, "PriceGroupId");
                // A non-numeric price makes decimal.Parse throw, which stops the rest of the
                // update.
                var price = decimal.Parse(this.PaymentMethodPricesGridView.GetNewValue<string>(e.RowIndex, "PriceTextBox"));

                // price group id must be set
                if (priceGroupId == 0)
                {
                    // A row without a price group is skipped, and neither the method nor the list
                    // is changed.
                    return;
                }

                // An id of 0 creates a new fee; any other id loads the stored fee, which is then
                // overwritten.
                if (paymentMethodFeeId == 0)
                {
                    paymentMethodFee = new PaymentMethodFee();
                }
                else
                {
                    paymentMethodFee = PaymentMethodFee.Get(paymentMethodFeeId);
                }

                paymentMethodFee.PriceGroup = PriceGroup.Get(priceGroupId);
                paymentMethodFee.Fee = price;

                // The fee is added both to the entity and to the local list that the grid is bound
                // to.
                this.View.PaymentMethod.AddPaymentMethodFee(paymentMethodFee);
                this.PaymentMethodFees.Add(paymentMethodFee);
            }
            else
            {
                // An unchecked row removes its stored fee from the method. An unchecked
                // placeholder with id 0 is ignored.
                if (paymentMethodFeeId != 0)
                {
                    this.View.PaymentMethod.PaymentMethodFees.Remove(PaymentMethodFee.Get(paymentMethodFeeId));
                }
            }
        }

        void GetPrices()
        {
            // ToList makes a separate list, so the placeholders added below do not touch the
            // entity's own fee collection.
            this.PaymentMethodFees = this.View.PaymentMethod.PaymentMethodFees.ToList();
            foreach (var priceGroup in this.View.PriceGroups)
            {
                // Example: with price groups A, B, C and a stored fee only for B, the list becomes
                // [B's fee, new A, new C]. If two stored fees share a group, SingleOrDefault
                // throws.
                if (PaymentMethodFees.SingleOrDefault(p => p.PriceGroup == priceGroup) == null)
                {
                    //Did not find a price for priceGroup id, create new price object and populate it 
                    var paymentMethodFee = new PaymentMethodFee();
                    paymentMethodFee.PaymentMethod = View.PaymentMethod;
                    paymentMethodFee.PriceGroup = priceGroup;

                    PaymentMethodFees.Add(paymentMethodFee);
                }
            }
        }

        /// <summary>
        /// Sanitizes the output of the text. This method is virtual to allow 
        /// extension for this class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        protected virtual string SanitizeOutput(string text)
        {
            return this.TextSanitizer.SanitizeOutput(text);
        }
    }
}
