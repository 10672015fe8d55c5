/*
 * Edits which countries and product catalog groups a payment method is available for, using two
 * check box lists. On first load it binds the lists from the view's countries and groups and
 * checks the entries already eligible, matching them by id strings. While the page saves, it
 * brings the payment method's eligible collections in line with the checked state. Checked items
 * missing from a collection are added, unchecked items present in it are removed, and everything
 * else is left as it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public class EditPaymentMethodAvailability : ViewEnabledControl<IEditPaymentMethodView>
    {
        protected CheckBoxList ProductCatalogGroupsCheckBoxList;
        protected CheckBoxList CountryCheckBoxList;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hooked on every load so the handler is attached when the save postback is processed.
            View.Saving += View_Saving;
            if (!Page.IsPostBack)
            {
                DataBind();
                SetSelectedCountries();
                SetSelectedProductCatalogGroups();
            }
        }

        private void SetSelectedProductCatalogGroups()
        {
            var productCatalogGroups = View.PaymentMethod.EligibleProductCatalogGroups;
            ProductCatalogGroupsCheckBoxList.SetSelectedValues(productCatalogGroups, g => g.ProductCatalogGroupId.ToString());
        }

        protected IList<ListItem> GetStores()
        {
            // List values are group ids as strings. SetSelectedValues and View_Saving rely on that
            // format to match list items with groups.
            return View.ProductCatalogGroups.Select(x => new ListItem(TextSanitizer.SanitizeOutput(x.Name), x.ProductCatalogGroupId.ToString())).ToList();
        }

        protected IList<ListItem> GetCountries()
        {
            return View.Countries.Select(x => new ListItem(TextSanitizer.SanitizeOutput(x.Name), x.CountryId.ToString())).ToList();
        }

        private void SetSelectedCountries()
        {
            var countries = View.PaymentMethod.EligibleCountries;
            CountryCheckBoxList.SetSelectedValues(countries, c => c.CountryId.ToString());
        }

        private bool StoreAlreadyInTheList(PaymentMethod paymentMethod, ProductCatalogGroup store)
        {
            return paymentMethod.EligibleProductCatalogGroups.Contains(store);
        }

        private bool StoreNotAlreadyInTheList(PaymentMethod paymentMethod, ProductCatalogGroup store)
        {
            return paymentMethod.EligibleProductCatalogGroups.Contains(store) == false;
        }

        private bool StoreShouldHavePaymentMethod(ListItem item)
        {
            return item.Selected;
        }

        void View_Saving(object sender, EntityCommandEventArgs<EntitiesV2.PaymentMethod> e)
        {
            foreach (ListItem item in CountryCheckBoxList.Items)
            {
                // Country item values come from GetCountries as CountryId strings. int.Parse
                // expects that form and throws FormatException on anything else.
                var itemCountryId = int.Parse(item.Value);
                if (item.Selected)
                {
                    // The Any checks keep the collection free of duplicates and skip removing a
                    // country that was never eligible.
                    if (e.Entity.EligibleCountries.Any(x => x.CountryId == itemCountryId) == false)
                    {
                        e.Entity.EligibleCountries.Add(Country.Get(itemCountryId));
                    }
                }
                else
                {
                    if (e.Entity.EligibleCountries.Any(x => x.CountryId == itemCountryId))
                    {
                        e.Entity.EligibleCountries.Remove(Country.Get(itemCountryId));
                    }
                }
            }

            // Stores come from the security service's Filter over every product catalog group, and
            // only checked items whose id is in that result are added or removed. For example, a
            // checked id 3 that is not yet eligible is added, an unchecked eligible id 4 is
            // removed, and an id missing from the filtered list is left unchanged.
            var stores = ObjectFactory.Instance.Resolve<Security.ISecurityService>().Filter<ProductCatalogGroupRole, ProductCatalogGroup>(ProductCatalogGroup.All().ToList()); 

            foreach (ListItem item in ProductCatalogGroupsCheckBoxList.Items)
            {
                int storeId;
                // TryParse quietly skips any item whose value is not a number.
                if (int.TryParse(item.Value, out storeId))
                {
                    var store = stores.FirstOrDefault(x => x.ProductCatalogGroupId == storeId);
                    if (store != null)
                    {
                        if (StoreShouldHavePaymentMethod(item))
                        {
                            if (StoreNotAlreadyInTheList(e.Entity, store))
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
            }
        }
    }
}
