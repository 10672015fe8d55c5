/*
 * Edits where a shipping method may be used: which countries, payment methods and stores (product
 * catalog groups) it applies to, each shown as a check box list. On the first load the lists are
 * bound and ticked from the method's current collections. When the view raises Saving, each list
 * is compared with the matching entity collection. Ticked items that are missing get added and
 * unticked items that are present get removed. Stores are limited to those that the security
 * service's filter returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Security;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditShippingMethodAvailability : ViewEnabledControl<IEditShippingMethodView>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached again on every request, postbacks included, because event
            // subscriptions do not carry over between requests.
            View.Saving += View_Saving;

            if (!Page.IsPostBack)
            {
                // DataBind runs before the Set methods so that the lists hold their items before
                // any are ticked. On postback the existing items and their checks are kept.
                DataBind();
                SetCountries();
                SetPaymentMethods();
                SetProductCatalogGroups();
            }
        }

        /// <summary>
        /// Each item shows the output-sanitized name and carries the id as its value. View_Saving
        /// parses that value back into an id.
        /// </summary>
        protected IList<ListItem> GetStores()
        {
            var storeRoleAwareQuery = View.ProductCatalogGroups.Select(x => new ListItem(TextSanitizer.SanitizeOutput(x.Name), x.ProductCatalogGroupId.ToString()));
            return storeRoleAwareQuery.ToList();
        }

        protected IList<ListItem> GetPaymentMethods()
        {
            return View.PaymentMethods.Select(x => new ListItem(TextSanitizer.SanitizeOutput(x.Name), x.PaymentMethodId.ToString())).ToList();
        }

        protected IList<ListItem> GetCountries()
        {
            return View.Countries.Select(x => new ListItem(TextSanitizer.SanitizeOutput(x.Name), x.CountryId.ToString())).ToList();
        }

        /// <summary>
        /// Example: the method has countries 1 and 2, and the boxes for 2 and 3 are ticked. Country
        /// 3 is added, country 1 is removed, and country 2 is left as it is. Nothing changes if the
        /// page is invalid.
        /// </summary>
        private void View_Saving(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            if (!Page.IsValid)
            {
                return;
            }

            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            //Go through the list of all countries. And add all countries specified.
            //Also remove those that exist but was not specified.
            foreach (var countryItem in CountryCheckBoxList.Items.OfType<ListItem>())
            {
                // int.Parse throws on a non-numeric value. These values come from GetCountries
                // ids, whereas the store loop below uses TryParse.
                var itemCountryId = int.Parse(countryItem.Value);
                if (countryItem.Selected)
                {
                    if(e.Entity.EligibleCountries.Any(x => x.CountryId == itemCountryId))
                    {
                        continue;
                    }

                    e.Entity.EligibleCountries.Add(Country.Get(itemCountryId));
                }
                else
                {
                    if (e.Entity.EligibleCountries.Any(x => x.CountryId == itemCountryId))
                    {
                        e.Entity.EligibleCountries.Remove(Country.Get(itemCountryId));
                    }
                }
            }

            foreach (var paymentMethodItem in PaymentMethodsCheckBoxList.Items.OfType<ListItem>())
            {
                var itemPaymentMethodId = int.Parse(paymentMethodItem.Value);
                if (paymentMethodItem.Selected)
                {
                    if (e.Entity.EligiblePaymentMethods.Any(x => x.PaymentMethodId == itemPaymentMethodId))
                    {
                        continue;
                    }

                    e.Entity.EligiblePaymentMethods.Add(PaymentMethod.Get(itemPaymentMethodId));
                }
                else
                {
                    if (e.Entity.EligiblePaymentMethods.Any(x => x.PaymentMethodId == itemPaymentMethodId))
                    {
                        e.Entity.EligiblePaymentMethods.Remove(PaymentMethod.Get(itemPaymentMethodId));
                    }
                }
            }

            // Only stores that the filter returns can be changed. A store outside that set is
            // skipped whether or not it is ticked, so its existing link to the method is kept.
            var securedItems = securityService.Filter<ProductCatalogGroupRole, ProductCatalogGroup>(ProductCatalogGroup.All().ToList());
            foreach (var storeItem in ProductCatalogGroupsCheckBoxList.Items.OfType<ListItem>())
            {
                int storeId;
                // A store value that is not a number is skipped instead of raising an error.
                if (!int.TryParse(storeItem.Value, out storeId))
                {
                    continue;
                }

                var store = securedItems.FirstOrDefault(x => x.ProductCatalogGroupId == storeId);
                if (store == null)
                {
                    continue;
                }

                // Adding checks membership first, so a store already linked is never added twice.
                if (StoreShouldHaveShippingMethod(storeItem))
                {
                    if(StoreNotAlreadyInTheList(e.Entity, store))
                    {
                        e.Entity.EligibleProductCatalogGroups.Add(store);
                    }
                }
                else if (StoreAlreadyInTheList(e.Entity, store))
                {
                    e.Entity.EligibleProductCatalogGroups.Remove(store);
                }
            }
        }

        private bool StoreAlreadyInTheList(ShippingMethod shippingMethod, ProductCatalogGroup store)
        {
            return shippingMethod.EligibleProductCatalogGroups.Contains(store);
        }

        private bool StoreNotAlreadyInTheList(ShippingMethod shippingMethod, ProductCatalogGroup store)
        {
            return !shippingMethod.EligibleProductCatalogGroups.Contains(store);
        }

        private bool StoreShouldHaveShippingMethod(ListItem item)
        {
            return item.Selected;
        }

        /// <summary>
        /// For each eligible country, every list item is checked against that country's id.
        /// </summary>
        private void SetCountries()
        {
            foreach (var selectedCountry in View.ShippingMethod.EligibleCountries)
            {
                foreach (System.Web.UI.WebControls.ListItem item in CountryCheckBoxList.Items)
                {
                    // Without this guard, a later country would untick an item that an earlier
                    // country had ticked. With countries 1 and 2, the pass for 2 would reset item
                    // "1" to false.
                    if (!item.Selected)
                    {
                        item.Selected = string.Equals(item.Value, selectedCountry.CountryId.ToString());
                    }
                }
            }
        }

        private void SetPaymentMethods()
        {
            foreach (var selectedPaymentMethod in View.ShippingMethod.EligiblePaymentMethods)
            {
                foreach (System.Web.UI.WebControls.ListItem item in PaymentMethodsCheckBoxList.Items)
                {
                    if (!item.Selected)
                    {
                        item.Selected = string.Equals(item.Value, selectedPaymentMethod.PaymentMethodId.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Items are matched by group id, which is the same value GetStores gives each item.
        /// </summary>
        private void SetProductCatalogGroups()
        {
            var productCatalogGroups = View.ShippingMethod.EligibleProductCatalogGroups;
            ProductCatalogGroupsCheckBoxList.SetSelectedValues(productCatalogGroups, g => g.ProductCatalogGroupId.ToString());
        }

    }
}
