/*
 * Creates a product catalog inside the group chosen in the view when the view raises Create. A
 * soft-deleted catalog with the same name in that group is revived; otherwise
 * GetNewGroupWithDefaults builds a fresh one through the factory. The definition is copied from
 * the view, the deleted flag is cleared, and the catalog is passed to the injected save pipeline.
 * The security service then assigns permission for it, and its id goes back to the view. The
 * handler and the factory method are virtual, so a subclass can override either step.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Presentation.Presenters.Catalog
{
    using EntitiesV2;

    public class CreateProductCatalogPresenter : Presenter<ICreateProductCatalogView>
    {
        private readonly IPipeline<ProductCatalog> _saveProductCatalogPipeline;

        public CreateProductCatalogPresenter(IPipeline<ProductCatalog> saveProductCatalogPipeline)
        {
            _saveProductCatalogPipeline = saveProductCatalogPipeline;
        }

        public override void HydrateView()
        {
            // NO-OP
        }

        public override void WireEvents()
        {
            View.Create += View_Create;
        }

        public override void UnwireEvents()
        {
            View.Create -= View_Create;
        }

        protected virtual void View_Create(object sender, EntityCommandEventArgs<ProductCatalog> e)
        {
            if (!View.IsValid)
            {
                return;
            }

            // A match needs all three: the event entity's name, the Deleted flag and the view's
            // group id. For example, a deleted catalog named "Shoes" in group 3 is reused when the
            // view's group is 3 but not when it is 4.
            var productCatalog = ProductCatalog.FirstOrDefault(x => x.Name == e.Entity.Name
                                                                    && x.Deleted
                                                                    && x.ProductCatalogGroup.ProductCatalogGroupId ==
                                                                    View.ProductCatalogGroupId) ??
                                 GetNewGroupWithDefaults(ProductCatalogGroup.Get(View.ProductCatalogGroupId),
                                                         e.Entity.Name);


            // Revived and new catalogs alike take the view's definition and are undeleted before
            // the pipeline runs, so a revived catalog does not keep its old definition.
            productCatalog.Definition = View.Definition;
            productCatalog.Deleted = false;
            _saveProductCatalogPipeline.Execute(productCatalog);

            ObjectFactory.Instance.Resolve<ISecurityService>().AssignPermissionFor(productCatalog);

            View.CreatedProductCatalogId = productCatalog.ProductCatalogId;
        }

        /// <summary>
        /// Returns a new ProductCatalog with factory defaults for the given group and name;
        /// overriding it changes what is created when no deleted catalog matches.
        /// </summary>
        protected virtual ProductCatalog GetNewGroupWithDefaults(ProductCatalogGroup productCatalogGroup, string catalogName)
        {
            return new ProductCatalogFactory().NewWithDefaults(productCatalogGroup, catalogName);
        }

    }
}
