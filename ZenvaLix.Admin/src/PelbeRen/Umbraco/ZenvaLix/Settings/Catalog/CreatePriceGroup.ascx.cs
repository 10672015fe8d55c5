/*
 * Creates a price group from the entered name and registers a script that opens the group's edit
 * page. A name already used by a non-deleted group is refused by the validator and again in the
 * click handler. A deleted group with that name is revived instead of duplicated.
 */
using System;
using System.Linq;
using umbraco.BusinessLogic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Licensing;
using ZenvaLix.Presentation.Session;
using ZenvaLix.Runtime;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    public class CreatePriceGroup : UmbracoCreateEntityUserControl
    {
        protected System.Web.UI.WebControls.TextBox NameTextBox;
        protected System.Web.UI.WebControls.CustomValidator CustomValidator1;
        protected System.Web.UI.WebControls.Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {

            if (!Page.IsValid)
                return;

            // The name check is repeated here, so a duplicate name throws even when page
            // validation has passed.
            if (!ValidatePriceGroupName())
                throw new InvalidOperationException("A price group with the specified name already exists.");

            // A group already stored under this name, such as a deleted one, is reused and
            // undeleted; otherwise the factory builds a new group with defaults.
            PriceGroup priceGroupEntity = PriceGroup.SingleOrDefault(pg =>
                pg.Name == NameTextBox.Text) ??
                new global::ZenvaLix.EntitiesV2.Factories.PriceGroupFactory().NewWithDefaults(NameTextBox.Text);

            priceGroupEntity.Deleted = false;
            priceGroupEntity.Save();

            BuildAndRegisterCreatedScript(string.Concat("/umbraco/zenvalix/settings/catalog/editpricegroup.aspx?id=", priceGroupEntity.PriceGroupId));
        }

        private bool ValidatePriceGroupName()
        {
            return !
                PriceGroup.Exists(g =>
                    g.Name.Equals(NameTextBox.Text) &&
                    !g.Deleted);
        }

        protected void NameValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            args.IsValid = ValidatePriceGroupName();
        }

        protected void LicenseCheckValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            // Creation is allowed only when the license restrictions allow creating a PriceGroup.
            args.IsValid = LicenseRestrictions.AllowCreate(typeof(PriceGroup));
        }
    }
}
