/*
 * Edits a currency's ISO code and exchange rate as a child control of the currency view. A server
 * validator rejects an ISO code already used by another currency. When the view raises Saving on a
 * valid page, the control copies the text boxes into the entity.
 */
namespace PelbeRen.UI.Umbraco.ZenvaLix.Settings.Orders
{
    using System;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Orders;
    using global::ZenvaLix.Presentation.Web;


    public partial class EditCurrencyBaseProperties : ViewEnabledControl<IEditCurrencyView>
    {
        // Fields
        protected TextBox ExchangeRateTextBox;
        protected TextBox IsoCodeTextBox;
        public EditCurrencyBaseProperties()
        {
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // The currency being edited, identified by the query-string Id, is excluded so that
            // saving it with its own code still passes.
            args.IsValid = !Currency.Exists(c => c.ISOCode.Equals(IsoCodeTextBox.Text) && c.CurrencyId != global::ZenvaLix.Presentation.Web.QueryString.Common.Id);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Subscribed on every load, postbacks included, because Saving fires during the
            // postback that submits the form.
            View.Saving += View_Saving;
        }

        void View_Saving(object sender, EntityCommandEventArgs<Currency> e)
        {
            if (Page.IsValid)
            {
                e.Entity.ISOCode = IsoCodeTextBox.Text;

                int exchangeRate;
                // Input that is not a whole number, such as "1.5" or an empty box, falls back to
                // an exchange rate of 100.
                if (int.TryParse(ExchangeRateTextBox.Text, out exchangeRate))
                    e.Entity.ExchangeRate = exchangeRate;
                else
                    e.Entity.ExchangeRate = 100;
            }
        }
    }
}
