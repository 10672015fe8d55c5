/*
 * Presenter that loads a definition into its edit view and saves it from the view's Save event. On
 * Load, a new definition gets only the view's Name, and an existing one is looked up by
 * DefinitionId. Save skips invalid input. For a new definition it first looks for a deleted record
 * with the same name. If one exists, that record is restored instead.
 */
using System;
using System.Linq;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;

namespace ZenvaLix.Presentation.Presenters.Settings.Catalog
{
    public class EditDefinitionPresenter : Presenter<IEditDefinitionView>
    {
        public override void WireEvents()
        {
            View.Load += new EventHandler(View_Load);
            View.Save += new EventHandler<EntityCommandEventArgs<Definition>>(View_Save);
        }

        public override void UnwireEvents()
        {
            View.Load -= new EventHandler(View_Load);
            View.Save -= new EventHandler<EntityCommandEventArgs<Definition>>(View_Save);
        }

        // Event handlers
        #region

        private void View_Load(object sender, EventArgs e)
        {
            if (View.IsNew)
            {
                Definition newDefinition = new Definition();
                newDefinition.Name = View.Name;
                View.Definition = newDefinition;
            }
            else
            {
                View.Definition = Definition.SingleOrDefault(pd => pd.DefinitionId == View.DefinitionId);
            }
        }

        private void View_Save(object sender, EntityCommandEventArgs<Definition> e)
        {
            // Invalid input returns early, so nothing is saved and the view is not refreshed.
            if (!View.IsValid)
                return;

            Definition definition = e.Entity;

            if (View.IsNew)
            {
                // Example: saving a new "Colour" while a deleted "Colour" exists brings back the
                // deleted record with the new description, and e.Entity is left unsaved.
                Definition deletedDefinition = Definition.SingleOrDefault(x => x.Name == definition.Name && x.Deleted);
                if (deletedDefinition != null)
                {
                    deletedDefinition.Description = definition.Description;
                    deletedDefinition.Deleted = false;
                    deletedDefinition.Name = definition.Name;
                    // Only the restored record is saved, and the view is refreshed with it.
                    deletedDefinition.Save();
                    definition = deletedDefinition;
                }
                else
                {
                    definition.Save();
                }
            }
            else
            {
                definition.Save();
            }

            // After a restore, definition points at the restored record, so the view receives it
            // rather than the entity it sent.
            View.Refresh(definition);
        }

        #endregion
    }
}
