/*
 * Presenter for creating or editing a field on a product definition. BindView, run from
 * HydrateView, either builds a new field from the sanitized name and the product-definition id on
 * the view, or loads one by id. It gives the field to the view with the selectable data types and
 * attaches it to its product definition. A valid save hands the raised entity to the injected
 * pipeline.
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
    using ZenvaLix.Security;
    using ZenvaLix.Security.GuardExtensions;

    public class EditProductDefinitionFieldPresenter : Presenter<IEditProductDefinitionFieldView>
    {
        private readonly IPipeline<ProductDefinitionField> _saveProductDefinitionFieldPipeLine;

        /// <summary>
        /// Resolved from the object factory on every read rather than injected, so each access asks
        /// the container again.
        /// </summary>
        public ITextSanitizer TextSanitizer => ObjectFactory.Instance.Resolve<ITextSanitizer>();

        public EditProductDefinitionFieldPresenter(IPipeline<ProductDefinitionField> saveProductDefinitionFieldPipeLine)
        {
            this._saveProductDefinitionFieldPipeLine = saveProductDefinitionFieldPipeLine;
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

        private void View_Save(object sender, EntityCommandEventArgs<ProductDefinitionField> e)
        {
            if (View.IsValid == false)
            {
                return;
            }

            this._saveProductDefinitionFieldPipeLine.Execute(e.Entity);
        }

        private void BindView()
        {
            Guard.Against.NoSettingsRole();

            ProductDefinitionField productDefinitionField;
            if (View.IsNew)
            {
                productDefinitionField = new ProductDefinitionField()
                {
                    Name = TextSanitizer.SanitizeInput(View.ProductDefinitionFieldName),
                    ProductDefinition = ProductDefinition.Get(View.ProductDefinitionId),
                    Deleted = false,
                    DisplayOnSite = true,
                    RenderInEditor = true
                };
            }
            else
            {
                productDefinitionField = ProductDefinitionField.Get(View.ProductDefinitionFieldId);
            }

            View.ProductDefinitionField = productDefinitionField;

            // Only non-deleted data types are offered, but the field's current type is appended
            // when missing, so an existing field whose type was deleted still shows it. Example:
            // live types {A,B} with field type C (deleted) gives {A,B,C}.
            var dataTypes = DataType.All().Where(x=>x.Deleted == false).ToList();
            if (productDefinitionField.DataType != null && !dataTypes.Contains(productDefinitionField.DataType))
            {
                dataTypes.Add(productDefinitionField.DataType);
            }

            View.DataTypes = dataTypes;

            // When no product definition matches the view's id, the field is left unattached.
            var productDefinition = ProductDefinition.Get(View.ProductDefinitionId);

            if (productDefinition != null)
            {
                productDefinition.AddProductDefinitionField(productDefinitionField);
            }
        }
    }
}
