/*
 * Drives the product edit screen. BindView either prepares a new product with a product definition
 * or loads an existing one after an access check. The save, delete and variant-delete events each
 * pass the product to their own pipeline. After a new product is saved, View_Saved links it to the
 * view's parent category if it has no category yet. The view's Unload event runs UnwireEvents, so
 * handlers are detached once the view unloads.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using System;

namespace ZenvaLix.Presentation.Presenters.Catalog {
    /// <summary>
    /// Works with <see cref="IEditProductView"/>
    /// </summary>
    public class EditProductPresenter : Presenter<IEditProductView> {

        private ISecurityService SecurityService { get; set; }

        private IPipeline<Product> SaveProductPipeline { get; set; }
        private IPipeline<Product> DeleteProductPipeline { get; set; }
        /// <summary>
        /// Injected separately from DeleteProductPipeline and run only for the DeleteVariant event.
        /// </summary>
        private IPipeline<Product> DeleteVariantPipeline { get; set; }

        /// <summary>
        /// Saves the parent category after View_Saved attaches the new relation to it.
        /// </summary>
        private IPipeline<Category> SaveCategoryPipeline { get; set; }
        
        private readonly IRepository<ProductDefinition> _productDefinitionRepository;
        private readonly IRepository<ProductDefinitionField> _productDefinitionFieldRepository;
        private readonly IRepository<Product> _productRepository;

        public EditProductPresenter(ISecurityService securityService, IRepository<ProductDefinition> productDefinitionRepository, IRepository<Product> productRepository, IPipeline<Product> saveProductPipeline, IPipeline<Product> deleteProductPipeline, IPipeline<Product> deleteVariantPipeline, IPipeline<Category> saveCategoryPipeline, IRepository<ProductDefinitionField> productDefinitionFieldRepository)
            : base() {
            _productDefinitionRepository = productDefinitionRepository;
            _productRepository = productRepository;
            _productDefinitionFieldRepository = productDefinitionFieldRepository;
            SecurityService = securityService;
            SaveProductPipeline = saveProductPipeline;
            DeleteProductPipeline = deleteProductPipeline;
            DeleteVariantPipeline = deleteVariantPipeline;

            SaveCategoryPipeline = saveCategoryPipeline;
        }

        /// <summary>
        /// Wire up events from the view
        /// </summary>
        public override void WireEvents() {
            View.Load += new System.EventHandler(View_Load);
            View.Unload += new System.EventHandler(View_Unload);
            View.Save += new System.EventHandler<EntityCommandEventArgs<Product>>(View_Save);
            View.Saved += new System.EventHandler<EntityCommandEventArgs<Product>>(View_Saved);
            View.Delete += new System.EventHandler<EntityCommandEventArgs<Product>>(View_Delete);
            View.DeleteVariant += new System.EventHandler<EntityCommandEventArgs<Product>>(View_DeleteVariant);
        }

        public override void UnwireEvents() {
            View.Load -= new System.EventHandler(View_Load);
            View.Unload -= new System.EventHandler(View_Unload);
            View.Save -= new System.EventHandler<EntityCommandEventArgs<Product>>(View_Save);
            View.Delete -= new System.EventHandler<EntityCommandEventArgs<Product>>(View_Delete);
            View.DeleteVariant -= new System.EventHandler<EntityCommandEventArgs<Product>>(View_DeleteVariant);
        }

        protected virtual void View_DeleteVariant(object sender, EntityCommandEventArgs<Product> e) {

            DeleteVariantPipeline.Execute(e.Entity);

        }

        protected virtual void View_Delete(object sender, EntityCommandEventArgs<Product> e) {

            DeleteProductPipeline.Execute(e.Entity);
        }

        protected virtual void View_Save(object sender, EntityCommandEventArgs<Product> e) {
            // Invalid input skips the save. Delete and DeleteVariant run without this validity
            // check.
            if (!View.IsValid)
                return;

            SaveProductPipeline.Execute(e.Entity);
        }

        protected virtual void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            // Only a newly created product is linked to a category here.
            if (View.IsNew)
            {
                var p = e.Entity;

                // The product is linked only when it has no category relations yet, so a link that
                // already exists is not duplicated.
                if (!p.CategoryProductRelations.Any())
                {
                    // The category is the one the view was opened under, loaded by its id.
                    var savingCategory = Category.Get(View.ParentCategoryId);

                    var pcr = new CategoryProductRelation()
                    {
                        Product = p,
                        Category = savingCategory
                    };

                    // The relation is saved on its own first. It is then added to both sides'
                    // collections, and the category goes through its save pipeline.
                    pcr.Save();

                    p.CategoryProductRelations.Add(pcr);
                    // Adding the relation on both ends keeps the in-memory product and category
                    // consistent before the category pipeline runs.
                    savingCategory.CategoryProductRelations.Add(pcr);

                    SaveCategoryPipeline.Execute(savingCategory);

                }

            }

        }

        protected virtual void View_Load(object sender, EventArgs e) {

        }

        protected virtual void View_Unload(object sender, EventArgs e) {

            // Unwiring on Unload detaches the presenter from the view, so its handlers stop firing
            // after the view unloads.
            UnwireEvents();

        }

        /// <summary>
        /// Binds the data from the repository to the view.
        /// </summary>
        public override void HydrateView() {
            BindView();
        }

        /// <summary>
        /// Gets the selected product definition.
        /// </summary>
        /// <returns></returns>
        protected virtual ProductDefinition GetProductDefinition() {
            // Takes the first non-deleted definition. If there is none, a definition named
            // "Default Product Definition" is revived when present or created otherwise, and it is
            // saved in either case, so every path returns a definition.
            ProductDefinition definition = _productDefinitionRepository.Select().FirstOrDefault(x => !x.Deleted);
            if (definition == null) {
                // This lookup by name also sees deleted rows, which is how a soft-deleted default
                // gets revived.
                definition = _productDefinitionRepository.Select().FirstOrDefault(x => x.Name == "Default Product Definition");
                if (definition == null) {
                    definition = new ProductDefinition { Deleted = false, Name = "Default Product Definition", Description = "Default Product Definition", SortOrder = 0 };
                } else {
                    definition.Deleted = false;
                }
                definition.Save();
            }


            return definition;
        }

        protected virtual void BindView() {

            Product targetProduct;
            ProductDefinition definition;

            if (View.IsNew)
            {
                targetProduct = new Product();
                definition = GetProductDefinition();
                targetProduct.ProductDefinition = definition;
                // New products start as orderable and shown on the site.
                targetProduct.AllowOrdering = true;
                targetProduct.DisplayOnSite = true;
            }
            else
            {
                // Single throws when the query returns no product or more than one.
                targetProduct = _productRepository.Select(new SingleProductQuery(View.ProductId)).Single();

                // Access is checked only for existing products. On failure a SecurityException
                // naming the SKU is thrown before anything is assigned to the view.
                if (!SecurityService.CanAccessProduct(targetProduct))
                    throw new System.Security.SecurityException(
                        string.Format("You do not have access to product with SKU: {0}.", targetProduct.Sku));

                definition = targetProduct.ProductDefinition;

            }

            View.Product = targetProduct;
            View.ProductDefinition = definition;

            // The field names of the product definition with this fixed Guid are passed to the
            // view as properties to exclude.
            View.PropertiesToBlackList = _productDefinitionFieldRepository.Select(x => x.ProductDefinition.Guid == Guid.Parse("067E085B-8DB6-4186-939D-30BFC2F0409E")).Select(x => x.Name).ToList();

        }
    }
}
