/*
 * Tab control for the description, currency and VAT rate of the price group held by the parent
 * view. It subscribes to the view's Saving event on every load. When the page is valid, it copies
 * the sanitized description, the selected currency and the VAT rate into the entity before the
 * view's Save handler persists it. Validators check the license for the chosen currency and, for
 * new groups only, the price group count license.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Security;
using ZenvaLix.Licensing;

namespace PelbeRen.UI.Settings.Catalog
{
    public partial class EditPriceGroupBaseProperties : ViewEnabledControl<IEditPriceGroupView>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Subscribed on every request because the view's event subscriptions are not kept
            // across postbacks.
            View.Saving += View_Saving;
           
			LicenseValidator.ErrorMessage = (string)GetGlobalResourceObject("Admin", "LicenseMessage");

            // Only set data-dependent controls when not postback
            if (!Page.IsPostBack)
            {
                DataBind();
               	// Runs after DataBind so the currency items exist before a value is selected.
               	SetSelectedCurrency();
            }
        }

        void SetSelectedCurrency()
        {
            // A new group has no currency, so the list keeps its first bound item selected.
            if (View.PriceGroup.Currency != null)
            {
                CurrencyDropDownList.SelectedValue = View.PriceGroup.Currency.CurrencyId.ToString();    
            }
        }

        void View_Saving(object sender, EntityCommandEventArgs<PriceGroup> e)
        {
            if (!Page.IsValid)
            {
                return;
            }

            e.Entity.Description = TextSanitizer.SanitizeInput(DescriptionTextBox.Text);
        	e.Entity.Currency = GetSelectedCurrency();
        	e.Entity.VATRate = GetVatRate();
        }

		private Currency GetSelectedCurrency()
		{
			// int.Parse throws when the selected value is empty or not a number.
			return Currency.Get(int.Parse(CurrencyDropDownList.SelectedValue));
		}

        /// <summary>
        /// The text is a percentage stored as a fraction: "20" gives 0.2. Text that does not parse
        /// in the current culture, zero or a negative number all give 0.
        /// </summary>
        private decimal GetVatRate()
        {
            decimal vatRate;
            decimal returnVatRate = default(decimal);
            if(decimal.TryParse(VatRateTextBox.Text, out vatRate) && vatRate > 0)
            {
                returnVatRate = vatRate/100;
            }
            return returnVatRate;
        }

        protected void LicenseValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var priceGroup = View.PriceGroup;
            // This assigns the currency on the view's own entity before the check, so the change
            // stays on it even when validation fails.
            priceGroup.Currency = GetSelectedCurrency();
			args.IsValid = LicenseRestrictions.AllowCreate(priceGroup);
        }

        protected void LicenseCheckValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            //Check priceGroup Count License
            if(View.IsNew)
            {
                
                // Only new groups are counted against the license. Existing groups always pass
                // below.
                args.IsValid = LicenseRestrictions.AllowCreate(typeof(PriceGroup));
                return;
            }
            args.IsValid = true;

        }

        /// <summary>
        /// Used by the markup to sanitize values it renders.
        /// </summary>
        protected string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
