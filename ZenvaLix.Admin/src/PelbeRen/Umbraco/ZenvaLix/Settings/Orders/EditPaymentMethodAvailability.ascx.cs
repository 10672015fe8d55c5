/*
 * Edits which countries and product catalog groups a payment method is available for, using two
 * check box lists. On first load the boxes are ticked from the method's current eligible lists.
 * After the view raises Saved, each list's BatchSave receives the current entries, their id
 * mapping, a way to clear them and a way to add one by id.
 */
using System;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Web;

    public partial class EditPaymentMethodAvailability : ViewEnabledControl<IEditPaymentMethodView>
    {
        protected CheckBoxList ProductCatalogGroupsCheckBoxList;
        protected CheckBoxList CountryCheckBoxList;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Subscribed on every load, postbacks included, because Saved fires during the
            // postback that submits the form.
            View.Saved += View_Saved;

            // Ticking only on first load keeps the user's posted-back choices from being
            // overwritten by the stored values.
            if (!Page.IsPostBack)
            {
                SetSelectedCountries();
                SetSelectedProductCatalogGroups();
            }
        }

        private void SetSelectedProductCatalogGroups()
        {
            var productCatalogGroups = View.PaymentMethod.EligibleProductCatalogGroups;

            // Values are the group ids as strings, the same mapping that View_Saved passes to
            // BatchSave.
            ProductCatalogGroupsCheckBoxList.SetSelectedValues(productCatalogGroups, g => g.ProductCatalogGroupId.ToString());
        }

        private void SetSelectedCountries()
        {
            var countries = View.PaymentMethod.EligibleCountries;

            CountryCheckBoxList.SetSelectedValues(countries, c => c.CountryId.ToString());
        }


        void View_Saved(object sender, EntityCommandEventArgs<PaymentMethod> e)
        {
            CountryCheckBoxList.BatchSave(e.Entity.EligibleCountries, map => map.CountryId.ToString(), 
                w =>
                    {
                   e.Entity.ClearEligibleCountries();       
                    },
                    countryId =>
                        {
                           // Each id handed back is looked up with Country.Get before it is added
                           // to the method's eligible countries.
                           e.Entity.AddEligibleCountry(Country.Get(countryId)); 
                        }
                );
    

            ProductCatalogGroupsCheckBoxList.BatchSave(e.Entity.EligibleProductCatalogGroups, map => map.ProductCatalogGroupId.ToString(),
            w =>
            {
                e.Entity.ClearEligibleProductCatalogGroups();
            },
            catalogGroupId =>
            {
                e.Entity.AddEligibleProductCatalogGroup(ProductCatalogGroup.Get(catalogGroupId));
            });   


        }
    }
}
