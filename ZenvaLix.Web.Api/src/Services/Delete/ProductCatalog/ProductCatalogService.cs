/*
 * Deletes catalog groups, catalogs, categories and products for authenticated callers. Each method
 * is guarded by its own permission attribute, loads the entity by id and runs a named delete
 * pipeline from the object factory.
 */
using ZenvaLix.Api;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing;
using ZenvaLix.Pipelines;
using ServiceStack.ServiceInterface;
using ServiceStack.ServiceInterface.ServiceModel;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Api.Services.Delete.ProductCatalog;
using ZenvaLix.Content;
using ZenvaLix.Tree;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Delete.ProductCatalog
{
	[IsAuthenticated]
	[NoCache]
	public class ProductCatalogService : Service, IWebService
	{
		[CanDeleteProductCatalogGroup]
		public void Delete(DeleteCatalogGroup request)
		{
			// An id of -1 makes the call a no-op that returns before any lookup or pipeline runs;
			// every method here opens with the same check.
			if (request.CatalogGroupId == -1)
				return;
			ObjectFactory.Instance.Resolve<IPipeline<ProductCatalogGroup>>("DeleteProductCatalogGroup").Execute(ProductCatalogGroup.Get(request.CatalogGroupId));
		}

		[CanDeleteProductCatalog]
		public void Delete(DeleteCatalog request)
		{
			if (request.CatalogId == -1)
				return;
			ObjectFactory.Instance.Resolve<IPipeline<ZenvaLix.EntitiesV2.ProductCatalog>>("DeleteProductCatalog").Execute(ZenvaLix.EntitiesV2.ProductCatalog.Get(request.CatalogId));
		}

		/// <summary>
		/// Category deletion is checked with the same CanDeleteProductCatalog attribute as catalog
		/// deletion.
		/// </summary>
		[CanDeleteProductCatalog]
		public void Delete(DeleteCategory request)
		{
			if (request.CategoryId == -1)
				return;
			ObjectFactory.Instance.Resolve<IPipeline<Category>>("DeleteCategory").Execute(Category.Get(request.CategoryId));
		}

		[CanDeleteProduct]
		public void Delete(DeleteProduct request)
		{
			if (request.ProductId == -1)
				return;
			ObjectFactory.Instance.Resolve<IPipeline<Product>>("DeleteProduct").Execute(Product.Get(request.ProductId));
		}

	}
}
