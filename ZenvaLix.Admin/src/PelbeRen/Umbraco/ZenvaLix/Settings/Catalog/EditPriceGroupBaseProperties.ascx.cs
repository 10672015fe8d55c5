/*
 * Edits a price group's name, description, currency and VAT rate for a page that supplies
 * IEditPriceGroupView. Each load hooks View.Saving, but only the first request preselects the
 * stored currency, so a choice posted back is not overwritten. When the view raises Saving and
 * validation passed, the inputs are copied onto the entity being saved.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Presentation.Web;

// ReSharper disable CheckNamespace
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    using System.Linq.Expressions;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.Presentation.Views.Catalog;
    
    public partial class EditPriceGroupBaseProperties : ViewEnabledControl<IEditPriceGroupView>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached on every request, postbacks included, because event handlers do not carry
            // over between requests.
            View.Saving += View_Saving;

            if (!Page.IsPostBack)
            {
                SetSelectedCurrency();
            }
        }

        private void SetSelectedCurrency()
        {
            if (View.PriceGroup.Currency != null)
                CurrencyDropDownList.SelectedValue = View.PriceGroup.CurrencyId.ToString();
        }

        void View_Saving(object sender, EntityCommandEventArgs<PriceGroup> e)
        {
            if(Page.IsValid)
            {
                e.Entity.Name = NameTextBox.Text;
                e.Entity.Description = DescriptionTextBox.Text;
                e.Entity.Currency = Currency.Get(int.Parse(CurrencyDropDownList.SelectedValue));
                e.Entity.VATRate = GetVatRate();
            }
        }

        private decimal GetVatRate()
        {
            decimal vatRateDecimal;

            decimal vatRateInDecimal = 0m;
            if (decimal.TryParse(VatRateTextBox.Text, out vatRateDecimal))
            {
                // The rate is typed as a percentage: 20 becomes 0.2, while text that fails to
                // parse, zero or a negative value all give 0.
                if (vatRateDecimal > 0)
                {
                    // Should not be in percentage
                    vatRateInDecimal = vatRateDecimal / 100;
                }
            }
            return vatRateInDecimal;
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // The name comparison is case-sensitive and leaves out the group being edited, so
            // saving a group under its own name still passes.
            args.IsValid = !PriceGroup.Exists(pg => pg.Name.Equals(NameTextBox.Text) && pg.PriceGroupId != View.PriceGroupId);
        }
        
    }
}
