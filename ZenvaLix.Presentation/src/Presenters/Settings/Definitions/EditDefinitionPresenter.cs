/*
 * Presenter for creating or editing a definition. HydrateView guards on the settings role. It then
 * either builds a new definition from the name and definition-type id on the view, or loads the
 * stored one and copies its type back to the view. On a valid save, a new definition whose name
 * matches a deleted record revives that record instead of adding another. Every save goes through
 * the injected pipeline, and the view is then refreshed with the entity that was saved.
 */
namespace ZenvaLix.Presentation.Presenters.Settings.Definitions
{
    using System;
    using System.Linq;

    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Pipelines;
    using ZenvaLix.Presentation.Views.Catalog;
    using ZenvaLix.Presentation.Views.Settings.Definitions;
    using ZenvaLix.Security.GuardExtensions;

    public class EditDefinitionPresenter : Presenter<IEditDefinitionView>
    {
        private readonly IPipeline<EntitiesV2.Definitions.IDefinition> _saveDefinitionPipeline;

        public EditDefinitionPresenter(IPipeline<EntitiesV2.Definitions.IDefinition> saveDefinitionPipeline)
        {
            this._saveDefinitionPipeline = saveDefinitionPipeline;
        }

        public override void HydrateView()
        {
            Guard.Against.NoSettingsRole();

            if (View.IsNew)
            {
                View.Definition = new Definition()
                                    {
                                        Name = View.Name,
                                        DefinitionType = DefinitionType.Get(View.DefinitionTypeId)
                                    };
            }
            else
            {
                View.Definition = Definition.Get(View.DefinitionId);
                // The view's definition type follows the loaded record, not any id the view
                // already carried.
                View.DefinitionType = View.Definition.DefinitionType;
            }
        }

        public override void WireEvents()
        {
            View.Load += View_Load;
            View.Save += View_Save;
        }

        public override void UnwireEvents()
        {
            View.Load -= View_Load;
            View.Save -= View_Save;
        }

        private void View_Load(object sender, EventArgs e)
        {
        }

        private void View_Save(object sender, EntityCommandEventArgs<Definition> e)
        {
            if (View.IsValid == false)
            {
                return;
            }

            var definition = e.Entity;

            if (View.IsNew)
            {
                // Looks for a deleted definition with the same name. Example: creating "Shoes"
                // while a deleted "Shoes" exists revives that record instead of inserting a second
                // "Shoes".
                var recordToResurrect = Definition.SingleOrDefault(x => x.Name == definition.Name && x.Deleted);
                if (recordToResurrect != null)
                {
                    // Only the description, the deleted flag and the name are copied onto the
                    // revived record; other values on the new entity are not carried over.
                    recordToResurrect.Description = definition.Description;
                    recordToResurrect.Deleted = false;
                    recordToResurrect.Name = definition.Name;
                    this._saveDefinitionPipeline.Execute(recordToResurrect);
                    definition = recordToResurrect;
                }
                else
                {
                    this._saveDefinitionPipeline.Execute(definition);
                }
            }
            else
            {
                this._saveDefinitionPipeline.Execute(definition);
            }

            // The view is refreshed with the saved entity, which is the revived record when one
            // was revived.
            View.Refresh(definition);
        }
    }
}
