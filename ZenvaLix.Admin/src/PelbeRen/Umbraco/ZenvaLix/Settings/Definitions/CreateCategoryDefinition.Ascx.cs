/*
 * Creates a definition from the entered name, taking its type from the menu node id in the
 * request. It saves the definition and registers a script that opens its edit page. A definition
 * already stored under that name, such as a deleted one, is reused and undeleted. Validators
 * reject names used by non-deleted definitions and any creation the license does not allow.
 */
using System;
using System.Linq;
using umbraco.BusinessLogic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Licensing;
using ZenvaLix.Presentation.Session;
using ZenvaLix.Runtime;
using ZenvaLix.Umbraco.Menu;
using ZenvaLix.Umbraco.UI;

using DefinitionType = ZenvaLix.EntitiesV2.DefinitionType;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class CreateCategoryDefinition : UmbracoCreateEntityUserControl
    {
        protected System.Web.UI.WebControls.TextBox NameTextBox;
        protected System.Web.UI.WebControls.CustomValidator UniqueNameCustomValidator;
        protected System.Web.UI.WebControls.Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {

            if (!Page.IsValid)
                return;

            Definition definitionEntity = Definition.SingleOrDefault(x => x.Name == NameTextBox.Text) ??
                new Definition { Name = NameTextBox.Text, DefinitionType = GetDefinitionType() };

            definitionEntity.Deleted = false;
            // A reused or new definition with no description gets an empty one before saving.
            definitionEntity.Description = definitionEntity.Description ?? "";
            definitionEntity.Save();
            RedirectToEditPage(definitionEntity);
        }

        private void RedirectToEditPage(Definition definition)
        {
            string editUrl = string.Format("/umbraco/zenvalix/settings/definitions/EditDefinition.aspx?id={0}", definition.DefinitionId);
            BuildAndRegisterCreatedScript(editUrl);
        }

        protected void LicenseCustomValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            args.IsValid = LicenseRestrictions.AllowCreate(typeof(Definition));
        }

        protected void UniqeNameCustomVallidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            // Deleted definitions are not counted, so their names can be taken again.
            args.IsValid = !Definition.Exists(pd => pd.Name == NameTextBox.Text && !pd.Deleted);
        }

        private DefinitionType GetDefinitionType()
        {
            var id = new NodeHelper().GetNodeId(Request["nodeId"]);
            // A positive node id picks the type with that id. Zero or below falls back to the
            // first stored type, and First throws if there is none.
            if (id > 0)
                return DefinitionType.SingleOrDefault(x => x.DefinitionTypeId == id);
            return DefinitionType.All().First();
        }
    }
}
