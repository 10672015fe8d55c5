/*
 * Creates a product definition from an entered name. On a valid page it reuses an existing
 * definition with that name, deleted or not, or else makes a new one. It then clears the Deleted
 * flag, saves the definition, and registers a script pointing to its edit page. Server validators
 * check the license allowance and that no non-deleted definition already has the name.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public partial class CreateProductDefinition : UmbracoCreateEntityUserControl
    {
        protected TextBox NameTextBox;
        protected CustomValidator UniqueNameCustomValidator;
        protected Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            ProductDefinition definition;

            // A soft-deleted definition with the same name is revived instead of being duplicated;
            // the uniqueness validator blocks only names held by non-deleted definitions.
            var productDefinition =
                        ProductDefinition.SingleOrDefault(x => x.Name == NameTextBox.Text);

            if (productDefinition == null)
            {
                productDefinition = new ProductDefinition
                {
                    Name = NameTextBox.Text
                };
            }

            definition = productDefinition;
            definition.Deleted = false;
            definition.Save();
            RedirectToEditPage(definition);
        }

        private void RedirectToEditPage(ProductDefinition definition)
        {
            // The URL is built after Save using the current ProductDefinitionId; an id of 12 gives
            // EditProductDefinition.aspx?id=12.
            var url =
                string.Format("/umbraco/zenvalix/settings/definitions/EditProductDefinition.aspx?id={0}",
                              definition.ProductDefinitionId);

            BuildAndRegisterCreatedScript(url);
        }

        protected void LicenseCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Fails when the license restrictions do not allow creating another ProductDefinition.
            args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductDefinition));
        }


        protected void UniqeNameCustomVallidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = !ProductDefinition.Exists(pd => pd.Name == NameTextBox.Text && !pd.Deleted);
        }
    }
}
