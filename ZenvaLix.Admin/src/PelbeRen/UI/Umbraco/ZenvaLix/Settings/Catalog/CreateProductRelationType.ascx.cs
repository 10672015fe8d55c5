/*
 * A create dialog for a product relation type. A click goes ahead only when the page's validators
 * pass (required name, unique name and license allowance). It then checks the name again, finds or
 * creates the entity, saves it, and registers a script that points to the edit page for the new
 * id.
 */
namespace PelbeRen.UI.Umbraco.ZenvaLix.Settings.Catalog
{
    using System;
    using System.Linq.Expressions;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.EntitiesV2.Factories;
    using global::ZenvaLix.Licensing;

    public class CreateProductRelationType : global::ZenvaLix.Umbraco.UI.UmbracoCreateEntityUserControl
    {
        protected System.Web.UI.WebControls.TextBox NameTextBox;
        protected System.Web.UI.WebControls.RequiredFieldValidator NameRequiredFieldValidator;
        protected System.Web.UI.WebControls.CustomValidator NameCustomValidator;
        protected System.Web.UI.WebControls.CustomValidator LicenseCustomValidator;
        protected System.Web.UI.WebControls.Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // Page.IsValid combines every validator on the page, so a missing name, a duplicate
            // name or a denied license stops the click here.
            if (!Page.IsValid)
                return;

            // A duplicate found at this point throws instead of returning quietly, so no entity is
            // created or saved.
            if (!ValidateProductRelationTypeName())
                throw new InvalidOperationException("A product relation type with the specified name already exists.");

            ProductRelationType productRelationType;
            productRelationType = ProductRelationType.SingleOrDefault(pg => pg.Name == NameTextBox.Text);

            if (productRelationType == null)
                productRelationType = new ProductRelationTypeFactory().NewWithDefaults(NameTextBox.Text);
            
            productRelationType.Save();

            // The id is read after Save, so it is the value the saved entity has.
            BuildAndRegisterCreatedScript("/umbraco/zenvalix/settings/catalog/editproductrelationtype.aspx?id=" + productRelationType.ProductRelationTypeId);
        }

        private bool ValidateProductRelationTypeName()
        {
            // True when no existing relation type's Name equals the entered text. The click
            // handler and the name validator both use this same check.
            return !ProductRelationType.Exists(g => g.Name.Equals(NameTextBox.Text));
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = ValidateProductRelationTypeName();
        }

        protected void LicenseValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Asks the licensing rules whether another ProductRelationType may be created.
            args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductRelationType));
        }
    }
}
