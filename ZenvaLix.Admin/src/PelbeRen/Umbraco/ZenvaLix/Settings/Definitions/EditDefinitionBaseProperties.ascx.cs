/*
 * Saves a definition's editable base properties and checks that its name is unique. Page_Load
 * hooks View_Saving, so during the view's saving step the property list's values are applied to
 * View.Definition and saved, but only when page validation passed. NameValidator_ServerValidate
 * reads the same property list and fails when a definition with a different DefinitionId already
 * has the entered Name.
 */
using System;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using PelbeRen.UI.Umbraco.ZenvaLix.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class EditDefinitionBaseProperties : ViewEnabledControl<IEditDefinitionView>
    {
        protected ValidationSummaryDisplay ValidationSummary1;
        protected PropertyList List;
        protected CustomValidator UniqueNameCustomServerValidator;
        protected Panel UpdateTreeScriptPanel;
        protected Literal TreeNameLiteral;

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<Definition> e)
        {
            // Skips the update when any validator on the page failed, including the name check
            // below.
            if (!Page.IsValid)
                return;

            var definitionProperties = List.GetUpdatedProperties();

            View.Definition.Update(definitionProperties);
            View.Definition.Save();
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var propertyList = List.GetUpdatedProperties();
            // Single requires exactly one property whose definition field is named Name; any other
            // count throws.
            var nameProperty = propertyList.Single(x => x.GetDefinitionField().Name == "Name");

            bool isValid;

            if (nameProperty != null)
            {
                // Excluding the current DefinitionId lets a definition be saved again under its
                // own name. For example, if definition 5 keeps a name held only by definition 5,
                // the check stays valid.
                isValid = !Definition.Exists(x => x.Name == nameProperty.GetValue() && x.DefinitionId != View.DefinitionId);
            }
            else
                isValid = true;

            if (!isValid)
            {
                args.IsValid = false;
            }
            else
            {
                args.IsValid = true;
            }
        }
    }
}
