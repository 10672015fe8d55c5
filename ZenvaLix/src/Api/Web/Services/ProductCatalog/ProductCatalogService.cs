/*
 * Handles DELETE requests for catalog groups, catalogs, categories and products, and each handler
 * first treats an id of -1 as nothing to delete. A group is removed after its catalogs are
 * flagged, and a catalog by a predicate delete. Categories and products are removed by running a
 * delete pipeline, resolved by name from the object factory, on the loaded entity.
 */
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Api.Web.Services.ProductCatalog
{
    [Route("/ProductCatalog/CatalogGroup/{CatalogGroupId}/delete")]
    public class DeleteCatalogGroup : IReturnVoid
    {
        public int CatalogGroupId { get; set; }
    }

    [Route("/ProductCatalog/Catalog/{CatalogId}/delete")]
    public class DeleteCatalog : IReturnVoid
    {
        public int CatalogId { get; set; }
    }

    [Route("/ProductCatalog/Category/{CategoryId}/delete")]
    public class DeleteCategory : IReturnVoid
    {
        public int CategoryId { get; set; }
    }

    [Route("/ProductCatalog/Category/Product/{ProductId}/delete")]
    public class DeleteProduct : IReturnVoid
    {
        public int ProductId { get; set; }
    }

    public class ProductCatalogService : Service, IPelbeRenService
    {
        public void Delete(DeleteCatalogGroup request)
        {
            // An id of -1 returns before any lookup, so no entity is loaded or changed.
            if (request.CatalogGroupId == -1) return;
            ProductCatalogGroup catalogGroup = ProductCatalogGroup.Get(request.CatalogGroupId);

            // Every catalog in the group is flagged Deleted and the group is saved before the
            // group's own Delete runs, so the flags are written first.
            catalogGroup.ProductCatalogs
                .ForEach(x =>
                {
                    x.Deleted = true;
                });

            catalogGroup.Save();
            catalogGroup.Delete();            
        }

        public void Delete(DeleteCatalog request)
        {
            if (request.CatalogId == -1) return;
            // Fully qualified because ProductCatalog on its own would name the enclosing namespace
            // here.
            ZenvaLix.EntitiesV2.ProductCatalog.Delete(x => x.ProductCatalogId == request.CatalogId);
        }

        public void Delete(DeleteCategory request)
        {
            if (request.CategoryId == -1) return;
            ObjectFactory.Instance.Resolve<IPipeline<Category>>("DeleteCategory")
                .Execute(Category.Get(request.CategoryId));
        }

        public void Delete(DeleteProduct request)
        {
            if (request.ProductId == -1) return;
            ObjectFactory.Instance.Resolve<IPipeline<Product>>("DeleteProduct")
                .Execute(Product.Get(request.ProductId));
        }
    }
}
