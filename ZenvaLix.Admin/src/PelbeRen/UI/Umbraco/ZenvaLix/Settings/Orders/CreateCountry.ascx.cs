/*
 * Creates a country from a typed name, reusing a stored country that has the same name, and then
 * registers a script that opens the country's edit page.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views.Settings.Orders;
using PelbeRen.Umbraco.ZenvaLix.Controls;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Settings.Orders
{
    public class CreateCountry : global::ZenvaLix.Umbraco.UI.UmbracoCreateEntityUserControl
    {
        protected TextBox NameTextBox;
        protected Button CreateButton;

        #region Page methods
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion

        #region Event handlers
        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            // Deleted countries are matched too, so a name that was deleted earlier brings back
            // that row instead of adding a duplicate; a brand-new row gets culture da-dk.
            var country = Country.SingleOrDefault(c => c.Name == NameTextBox.Text);

            if (country == null)
            {
                country = new Country();
                country.Name = NameTextBox.Text; ;
                country.Culture = "da-dk";
            }

            country.Deleted = false;
            country.Save();

            base.BuildAndRegisterCreatedScript("/umbraco/zenvalix/settings/orders/editcountry.aspx?id=" + country.CountryId);
        }
        #endregion

        #region Validation
        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Fails only when a non-deleted country already has exactly this name, which lets
            // CreateButton_Clicked restore a deleted one.
            args.IsValid = !Country.Exists(c => c.Name.Equals(NameTextBox.Text) && !c.Deleted);
        }
        #endregion
    }
}
