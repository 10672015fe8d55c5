/*
 * A user control bound to the IEditDefinitionView of its host page. It subscribes to the view's
 * Saving event. On a valid page it copies the properties edited in the List control into
 * View.Definition and saves it. A server-side validator rejects a name that another definition
 * already uses. Categories lists the categories whose DefinitionId matches the view's.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.EntitiesV2.Definitions;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Catalog;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.Presentation.Web;

    public partial class EditDefinitionBaseProperties : ViewEnabledControl<IEditDefinitionView> {

        public ICollection<Category> Categories {
            get {
                // The query runs again on every access; nothing is cached.
                return Category.Find(c => c.DefinitionId == View.DefinitionId);
            }
        }

        protected void Page_Load(object sender, EventArgs e) {
            // The subscription is made again on each request, because event handlers from one
            // request do not carry over to the next.
            View.Saving += View_Saving;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<Definition> e) {
            if(!Page.IsValid)
                return;
            ICollection<IProperty> updatedProperties = List.GetUpdatedProperties();
            // Update must come before Save, or the edited values are not persisted.
            View.Definition.Update(updatedProperties);
            View.Definition.Save();
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args) {
            ICollection<IProperty> updatedProperties = List.GetUpdatedProperties();
            // Single requires exactly one updated property whose field is named "Name", and it
            // throws if there are none or several.
            IProperty nameProperty = updatedProperties.Single(x => x.GetDefinitionField().Name == "Name");
            
            if(nameProperty != null) {
                // check if name is already in use
                if(Definition.Exists(x => x.Name == nameProperty.GetValue() && x.DefinitionId != View.DefinitionId)) {
                    // For example, renaming definition 5 to a name held by definition 7 fails
                    // here. Keeping definition 5's own name passes, because its own id is
                    // excluded.
                    args.IsValid = false;
                    return;
                }
            }
            args.IsValid = true;
        }
    }
}
