/*
 * Presenter for creating or editing one field of a definition. HydrateView, through BindView,
 * either builds a new field with defaults or loads an existing one by id. It then gives the field
 * to the view along with the data types to choose from, and attaches it to the definition whose id
 * the view holds. Saving passes the entity raised by the view to the injected pipeline, which does
 * the persisting.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Presentation.Presenters.Settings.Definitions
{
    public class EditDefinitionFieldPresenter : Presenter<IEditDefinitionFieldView>
    {
        /// <summary>
        /// Save pipeline that receives the field on save; the presenter does no persisting of its
        /// own.
        /// </summary>
        private readonly IPipeline<EntitiesV2.Definitions.IDefinitionField> _saveDefinitionFieldPipeline;

        public EditDefinitionFieldPresenter(IPipeline<EntitiesV2.Definitions.IDefinitionField> saveDefinitionFieldPipeline)
        {
            this._saveDefinitionFieldPipeline = saveDefinitionFieldPipeline;
        }

        public override void HydrateView()
        {
            BindView();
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

        private void View_Save(object sender, EntityCommandEventArgs<EntitiesV2.DefinitionField> e)
        {
            this._saveDefinitionFieldPipeline.Execute(e.Entity);
        }

        private void BindView()
        {
            Guard.Against.NoSettingsRole();

            DefinitionField definitionField;
            if (View.IsNew)
            {
                // A new field defaults to the first data type from DataType.All(). It is not
                // deleted, and it is both editable and shown on the site. First() throws on an
                // empty sequence, so at least one data type must exist.
                definitionField = new DefinitionField();
                definitionField.DataType = DataType.All().First();
                definitionField.Deleted = false;
                definitionField.RenderInEditor = true;
                definitionField.DisplayOnSite = true;
            }
            else
            {
                definitionField = DefinitionField.Get(View.DefinitionFieldId);
            }

            View.DefinitionField = definitionField;

            // The choices are every data type, plus the field's own type when it is missing from
            // them, so the current value can still be displayed. Example: list {A,B} with field
            // type C gives {A,B,C}; field type A leaves it as {A,B}.
            var dataTypes = DataType.All().ToList();
            if (definitionField.DataType != null && !dataTypes.Contains(definitionField.DataType))
            {
                dataTypes.Add(definitionField.DataType);
            }

            View.DataTypes = dataTypes;

            // The field is attached only when a definition is found for the view's id.
            var definition = Definition.Get(View.DefinitionId);

            if (definition != null)
            {
                definition.AddDefinitionField(definitionField);
            }
        }
    }
}
