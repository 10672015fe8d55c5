/*
 * Presenter for creating or editing a product definition. HydrateView guards on the settings role.
 * It then either gives the view a new product definition named from the view, with an empty
 * property black list, or loads the existing one by id. Save guards again and returns on an
 * invalid view. For a new definition it reuses a deleted record of the same name found through the
 * repository. The chosen entity is marked not deleted, run through the save pipeline and shown by
 * refreshing the view.
 */
namespace ZenvaLix.Presentation.Presenters.Settings.Definitions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Pipelines;
    using ZenvaLix.Presentation.Views.Catalog;
    using ZenvaLix.Presentation.Views.Settings.Definitions;
    using ZenvaLix.Security.GuardExtensions;

    public class EditProductDefinitionPresenter : Presenter<IEditProductDefinitionView>
    {
        private readonly IPipeline<EntitiesV2.Definitions.IDefinition> _saveDefinitionPipeline;
        /// <summary>
        /// Queried on save to find a deleted product definition with the same name as a new one.
        /// </summary>
        private readonly IRepository<ProductDefinition> _productDefinitionRepository;
        private readonly IRepository<DefinitionField> _definitionFieldRepository;

        public EditProductDefinitionPresenter(
            IPipeline<EntitiesV2.Definitions.IDefinition> saveDefinitionPipeline,
            IRepository<ProductDefinition> productDefinitionRepository,
            IRepository<DefinitionField> definitionFieldRepository)
        {
            this._saveDefinitionPipeline = saveDefinitionPipeline;
            this._productDefinitionRepository = productDefinitionRepository;
        }

        public override void HydrateView()
        {
            Guard.Against.NoSettingsRole();

            if (View.IsNew)
            {
                var pd = new ProductDefinition();
                pd.Name = View.Name;

                View.ProductDefinition = pd;

                View.PropertiesToBlackList = new List<string>();
                
            }
            else
            {
                View.ProductDefinition = ProductDefinition.Get(View.ProductDefinitionId);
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

        private void View_Save(object sender, EntityCommandEventArgs<ProductDefinition> e)
        {
            // The role is checked again on save, not only when the view is hydrated.
            Guard.Against.NoSettingsRole();
            if (View.IsValid == false)
            {
                return;
            }

            var savingProductDefinition = e.Entity;

            if (View.IsNew)
            {
                // The first deleted record with the same name is taken. Example: a new "Bikes"
                // while a deleted "Bikes" exists saves that record instead, and the values entered
                // on the new entity are not copied onto it.
                var recordToResurrect = _productDefinitionRepository.Select().FirstOrDefault(x => x.Name == savingProductDefinition.Name && x.Deleted);
                if (recordToResurrect != null)
                {
                    savingProductDefinition = recordToResurrect;
                }
            }

            // Clearing the flag covers both paths: it revives a reused record and also marks a new
            // or edited definition as not deleted.
            savingProductDefinition.Deleted = false;
            _saveDefinitionPipeline.Execute(savingProductDefinition);
            // The view is refreshed with the entity actually saved, which may be the reused record
            // rather than the one the view raised.
            View.Refresh(savingProductDefinition);
        }
	}
}
