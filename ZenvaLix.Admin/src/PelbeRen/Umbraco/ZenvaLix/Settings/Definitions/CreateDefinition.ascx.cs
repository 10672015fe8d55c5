/*
 * Creates a definition from the name typed into the form, then sends the browser to its edit page
 * through a registered script. Two server validators run first: one asks the license rules whether
 * this definition type may be created, and the other rejects a name held by a non-deleted
 * definition. The type comes from the request's nodeId.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco.Menu;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class CreateDefinition : UmbracoCreateEntityUserControl
    {
        protected TextBox NameTextBox;
        protected CustomValidator UniqueNameCustomValidator;
        protected CustomValidator LicenseCustomValidator;
        protected Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            // Matching by name alone, deleted rows included, reuses and revives a soft-deleted
            // definition with this name rather than duplicating it.
            var definition = Definition.SingleOrDefault(x => x.Name == NameTextBox.Text);
            if (definition == null)
            {
                definition = new Definition
                                 {
                                     Name = NameTextBox.Text,
                                     DefinitionType = GetDefinitionType()
                                 };
            }

            definition.Deleted = false;
            // Keeps an existing description, but a null one becomes empty before saving.
            definition.Description = definition.Description ?? "";
            definition.Save();
            
            RedirectToEditPage(definition);
        }

        private void RedirectToEditPage(Definition definition)
        {
            var html = string.Format("/umbraco/zenvalix/settings/definitions/EditDefinition.aspx?id={0}", definition.DefinitionId);
            BuildAndRegisterCreatedScript(html);
        }

        protected void LicenseCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // This unsaved Definition only carries the type into the license check.
            args.IsValid = global::ZenvaLix.Licensing.LicenseRestrictions.AllowCreate(new Definition { DefinitionType = GetDefinitionType() });
        }

        protected void UniqeNameCustomVallidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = !Definition.Exists(x => x.Name == NameTextBox.Text && !x.Deleted);
        }

        DefinitionType GetDefinitionType()
        {
            var definitionTypeId = new NodeHelper().GetNodeId(Request["nodeId"]);

            // A positive id selects that type, which may be null if none matches; otherwise the
            // first type is used.
            if (definitionTypeId > 0)
            {
                return DefinitionType.SingleOrDefault(x => x.DefinitionTypeId == definitionTypeId);
            }
            else
            {
                return DefinitionType.All().First();
            }
        }
    }
}
