/*
 * Creates a currency from a typed ISO code, restoring a deleted currency with the same code
 * instead of adding a second row, and then registers a script that opens its edit page.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Settings.Orders
{
    public class CreateCurrency : global::ZenvaLix.Umbraco.UI.UmbracoCreateEntityUserControl
    {
        protected TextBox NameTextBox;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        #region Event handlers
        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            var currency = Currency.SingleOrDefault(c => c.ISOCode == NameTextBox.Text);

            if (currency == null)
            {
                currency = new Currency();
                currency.ISOCode = NameTextBox.Text;
                // New currencies start at rate 1, while a restored currency keeps its stored rate.
                currency.ExchangeRate = 1;
            }

            currency.Deleted = false;
            currency.Save();

            base.BuildAndRegisterCreatedScript("/umbraco/zenvalix/settings/orders/editcurrency.aspx?id=" + currency.CurrencyId);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns true when a non-deleted currency already uses the code, so true means the code
        /// is taken and the validator negates it.
        /// </summary>
        private bool ValidateIsoCode()
        {
            return Currency.Exists(c => c.ISOCode.Equals(NameTextBox.Text) && !c.Deleted);
        }
        #endregion

        #region Validation
        protected void NameValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            args.IsValid = !ValidateIsoCode();
        }
        #endregion
    }
}
