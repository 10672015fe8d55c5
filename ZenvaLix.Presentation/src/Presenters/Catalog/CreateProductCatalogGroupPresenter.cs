/*
 * Handles the view's Create event for a product catalog group. When the view is valid, it reuses a
 * soft-deleted group of the same name or builds a new one with defaults. It then copies the view's
 * definition onto the group, clears the deleted flag and saves it. After that it asks the resolved
 * security service to assign store permission for the group and hands the group's id back to the
 * view. WireEvents and UnwireEvents attach and detach this single handler.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Presentation.Presenters.Catalog
{
    using System;
    using EntitiesV2;

    public class CreateProductCatalogGroupPresenter : Presenter<ICreateProductCatalogGroupView>
    {
        private readonly IRepository<ProductCatalogGroup> _productCatalogGroupRepository;

        public CreateProductCatalogGroupPresenter(
            IRepository<ProductCatalogGroup> productCatalogGroupRepository)
            
        {
            _productCatalogGroupRepository = productCatalogGroupRepository;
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

        private void View_Create(object sender, EventArgs e)
        {
            // An invalid view leaves nothing saved and CreatedProductCatalogGroupId unset by this
            // handler.
            if (!View.IsValid)
            {
                return;
            }

            // Only a group both named View.Name and flagged Deleted is revived; a live group with
            // the same name does not match, so the factory creates a new one instead.
            var productCatalog = _productCatalogGroupRepository.Select(g => g.Name == View.Name && g.Deleted).FirstOrDefault()
                                 ?? new ProductCatalogGroupFactory().NewWithDefaults(View.Name);


            productCatalog.Definition = View.Definition;
            productCatalog.Deleted = false;
            // Save runs before permissions are assigned and before the id is read back, so both
            // steps act on the stored group.
            productCatalog.Save();

            ObjectFactory.Instance.Resolve<ISecurityService>().AssignPermissionForStore(productCatalog);

            View.CreatedProductCatalogGroupId = productCatalog.ProductCatalogGroupId;
        }
    }
}
