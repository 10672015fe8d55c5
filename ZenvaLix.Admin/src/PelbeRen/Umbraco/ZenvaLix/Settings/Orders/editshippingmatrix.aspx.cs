/*
 * User control on the shipping method editor that manages where a shipping method applies:
 * eligible countries, payment methods and product catalog groups, each shown as a checkbox list.
 * On the first load it checks the items that match the method's current eligibility. It attaches
 * to the view's Saved event on every request. When a valid save happens, it writes each list's
 * checked values back to the shipping method through BatchSave. Each BatchSave call gets a clear
 * callback and an add callback that loads each entity by its id.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Presenters.Settings.Orders;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Runtime;
using ZenvaLix.Presentation.Web.UI.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    public partial class EditShippingMethodAvailability : ViewEnabledControl<IEditShippingMethodView>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Event handlers are not kept between requests, so the subscription has to be made
            // again on postbacks too.
            View.Saved += View_Saved;

            // Presetting only on the first request keeps the user's posted-back checks from being
            // overwritten.
            if (!Page.IsPostBack)
            {
                SetCountries();
                SetPaymentMethods();
                SetProductCatalogGroups();
            }
        }

        void View_Saved(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            // If validation fails, no eligibility list is changed.
            if (!Page.IsValid)
                return;

            //Save eligibility options
            CountryCheckBoxList.BatchSave(e.Entity.EligibleCountries, c => c.CountryId.ToString(),
                country => e.Entity.ClearEligibleCountries(), countryId => e.Entity.AddEligibleCountry(Country.Get(countryId)));

            PaymentMethodsCheckBoxList.BatchSave(e.Entity.EligiblePaymentMethods, c => c.PaymentMethodId.ToString(),
                paymentmethods => e.Entity.ClearEligibilePaymentMethods(),
                paymentMethodId => e.Entity.AddEligiblePaymentMethod(PaymentMethod.Get(paymentMethodId)));

            ProductCatalogGroupsCheckBoxList.BatchSave(e.Entity.EligibleProductCatalogGroups, c => c.ProductCatalogGroupId.ToString(),
                groups => e.Entity.ClearEligibleProductCatalogGroups(),
                groupId => e.Entity.AddEligibleProductCatalogGroup(ProductCatalogGroup.Get(groupId)));
        }

        private void SetCountries()
        {
            var selectedCountries = View.ShippingMethod.EligibleCountries;
            foreach (var country in selectedCountries)
            {
                // The !item.Selected guard stops a later non-matching country from unchecking an
                // item. Example: for eligible countries 3 and 5, the first pass checks "3"; the
                // second pass leaves "3" alone and checks "5".
                foreach (ListItem item in CountryCheckBoxList.Items)
                    if (!item.Selected)
                        item.Selected = string.Equals(item.Value, country.CountryId.ToString());
            }
        }

        private void SetPaymentMethods()
        {
            var selectedPaymentMethods = View.ShippingMethod.EligiblePaymentMethods;
            foreach (var paymentMethod in selectedPaymentMethods)
            {
                foreach (ListItem item in PaymentMethodsCheckBoxList.Items)
                    if (!item.Selected)
                        item.Selected = string.Equals(item.Value, paymentMethod.PaymentMethodId.ToString());
            }
        }

        private void SetProductCatalogGroups()
        {
            var selectedProductCatalogGroups = View.ShippingMethod.EligibleProductCatalogGroups;

            // Catalog groups use the SetSelectedValues helper, keyed on the group id as a string,
            // instead of the nested loop.
            ProductCatalogGroupsCheckBoxList.SetSelectedValues(selectedProductCatalogGroups, g => g.ProductCatalogGroupId.ToString());
        }
    }
}
