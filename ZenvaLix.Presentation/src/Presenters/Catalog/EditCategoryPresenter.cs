/*
 * Drives the category edit screen. HydrateView fills the view with either a new category carrying
 * defaults or an existing one loaded by id. The wired handlers save or delete the category through
 * injected pipelines. Saving checks the view's validity, adds the category to its product catalog,
 * runs the save pipeline and refreshes the view with the entity. Deletion goes straight to the
 * delete pipeline. Unload calls UnwireEvents, which detaches the Load, Save and Delete handlers.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Extensions;

namespace ZenvaLix.Presentation.Presenters.Catalog
{
    using System;

    public class EditCategoryPresenter : Presenter<IEditCategoryView>
    {
        /// <summary>
        /// Read only when binding an existing category, to build the property blacklist.
        /// </summary>
        private readonly IRepository<DefinitionField> _definitionFieldRepository;

        private ISecurityService SecurityService { get; set; }
        private IPipeline<Category> SaveCategoryPipeline { get; set; }
        private IPipeline<Category> DeleteCategoryPipeline { get; set; }
        private ICategoryFactory CategoryFactory { get; set; }

        public EditCategoryPresenter(ISecurityService securityService, IPipeline<Category> saveCategoryPipeline, IPipeline<Category> deleteCategoryPipeline, IRepository<DefinitionField> definitionFieldRepository, ICategoryFactory categoryFactory)
        {
            SecurityService = securityService;
            SaveCategoryPipeline = saveCategoryPipeline;
            DeleteCategoryPipeline = deleteCategoryPipeline;
            _definitionFieldRepository = definitionFieldRepository;
            CategoryFactory = categoryFactory;
        }

        public override void WireEvents()
        {
            View.Load += View_Load;
            View.Unload += View_Unload;
            View.Save += View_Save;
            View.Delete += View_Delete;
        }

        /// <summary>
        /// Unlike View_Save, this runs without checking View.IsValid.
        /// </summary>
        private void View_Delete(object sender, EntityCommandEventArgs<Category> e)
        {
            DeleteCategoryPipeline.Execute(e.Entity);
        }

        public override void UnwireEvents()
        {
            View.Load -= View_Load;
            View.Save -= View_Save;
            View.Delete -= View_Delete;
        }

        private void View_Save(object sender, EntityCommandEventArgs<Category> e)
        {
            if (!View.IsValid)
                return;

            // The category is added to its catalog on every valid save, new or existing, before
            // the pipeline runs.
            e.Entity.ProductCatalog.AddCategory(e.Entity);
            
            SaveCategoryPipeline.Execute(e.Entity);
            View.Refresh(e.Entity);
        }

        private void View_Load(object sender, EventArgs e)
        {
        }

        private void View_Unload(object sender, EventArgs e)
        {
            UnwireEvents();
        }

        public override void HydrateView()
        {
            BindView();
        }

        private void BindView()
        {
            // Set before the new/existing branch, so the parent is on the view in both cases.
            View.ParentCategory = Category.Get(View.ParentCategoryId);

            // If we're creating a new category...
            if (View.IsNew)
            {
                // We already have a parent category, so it belongs under the same product catalog
                if (View.ParentCategoryId > 0)
                {
                    // A new child category takes its catalog from the parent rather than from
                    // View.ProductCatalogId, and is built with the definition of id 1 and an empty
                    // name.
                    var parentCategory = Category.Get(View.ParentCategoryId);
                    View.Category = CategoryFactory.NewWithDefaults(parentCategory.ProductCatalog, parentCategory, Definition.Get(1), "");
                }
                else
                {
                    // With no parent (ParentCategoryId 0 or below), the catalog comes from
                    // View.ProductCatalogId instead.
                    View.Category = CategoryFactory.NewWithDefaults(ProductCatalog.Get(View.ProductCatalogId), Definition.Get(1), "");
                }
                // New categories start visible on the site; existing ones keep their stored value.
                View.Category.DisplayOnSite = true;
            }
            else
            {
                View.Category = Category.Get(View.CategoryId);
                // Only the existing-category branch sets View.ProductCatalog and
                // PropertiesToBlackList.
                View.ProductCatalog = View.Category.ProductCatalog;
                // Collects the names of every definition field whose definition has this fixed
                // Guid.
                View.PropertiesToBlackList = _definitionFieldRepository.Select(x => x.Definition.Guid == Guid.Parse("A75D9F0D-B839-43CA-8E37-235BE2982256")).Select(x => x.Name).ToList();
            }
        }
    }
}
