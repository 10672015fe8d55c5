using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class CreateCurrency : CreateEntityUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A soft-deleted currency with the same ISO code is revived; its existing exchange rate is
        /// kept.
        /// </summary>
        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            var currency = Currency.SingleOrDefault(c => c.ISOCode == NameTextBox.Text);
            if (currency == null)
            {
                currency = new Currency();
                currency.ISOCode = TextSanitizer.SanitizeInput(NameTextBox.Text);
                // A new currency starts at rate 1, meaning one-to-one until edited.
                currency.ExchangeRate = 1;
            }

            currency.Deleted = false;
            currency.Save();

            BuildAndRegisterCreatedScript("/settings/orders/editcurrency.aspx?id=" + currency.CurrencyId);
        }

        /// <summary>
        /// True when a non-deleted currency already has this code, so the validator inverts it.
        /// </summary>
        private bool ValidateIsoCode()
        {
            return Currency.Exists(c => c.ISOCode.Equals(NameTextBox.Text) && !c.Deleted);
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = !ValidateIsoCode();
        }
    }
}
