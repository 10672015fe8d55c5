/*
 * Creates a product definition from the name typed into the text box once the page's validators
 * pass, then registers a script pointing at its edit page. If a deleted definition already has
 * that name, it is restored instead. Server validation checks the license limit and that no
 * undeleted definition already uses the name.
 */
using System;
using System.Linq;
using ZenvaLix.Umbraco.UI;
using System.Web.UI.WebControls;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{

    public class CreateProductDefinition : UmbracoCreateEntityUserControl
    {
        protected TextBox NameTextBox;
        protected CustomValidator UniqueNameCustomValidator;
        protected Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }


        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // Stops when any validator failed, such as a duplicate name or a license limit, so
            // nothing is saved.
            if (!Page.IsValid)
                return;

            // Once the name validator passes, a match here can only be a deleted definition. It is
            // reused rather than adding a second one with the same name.
            global::ZenvaLix.Entities.ProductDefinition productDefinition = global::ZenvaLix.Entities.ProductDefinition.SingleOrDefault(x => x.Name == NameTextBox.Text);

            if (productDefinition == null)
            {
                productDefinition = new global::ZenvaLix.Entities.ProductDefinition { Name = NameTextBox.Text };
            }
            // Clearing the flag restores a deleted match; a new definition is also saved as not
            // deleted.
            productDefinition.Deleted = false;
            productDefinition.Save();

            RedirectToEditPage(productDefinition);

        }
        private void RedirectToEditPage(global::ZenvaLix.Entities.ProductDefinition definition)
        {
            // Built after Save, so the edit page opens the stored definition by its id.
            string redirectUrl = string.Format("/umbraco/zenvalix/settings/catalog/EditProductDefinition.aspx?id={0}", definition.ProductDefinitionId);
            BuildAndRegisterCreatedScript(redirectUrl);
        }


        protected void LicenseCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = global::ZenvaLix.Licensing.LicenseRestrictions.AllowCreate(typeof(global::ZenvaLix.Entities.ProductDefinition));
        }
        protected void UniqeNameCustomVallidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Deleted definitions are ignored, so a removed name can be entered again and is then
            // restored.
            args.IsValid = !global::ZenvaLix.Entities.ProductDefinition.Exists(pd => pd.Name == NameTextBox.Text && !pd.Deleted);
        }
    }
}
