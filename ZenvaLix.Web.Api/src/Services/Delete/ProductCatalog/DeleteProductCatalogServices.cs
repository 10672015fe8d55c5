/*
 * Route DTOs for deleting, from the product catalog tree, a catalog group, catalog, category or
 * product. Each is identified by an int id bound from the URL path.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Services.Delete.ProductCatalog;
using ZenvaLix.Content;
using ZenvaLix.Tree;
using ZenvaLix.Marketing;
using ZenvaLix.Security;

namespace ZenvaLix.Web.Api.Services.Delete.ProductCatalog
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

	/// <summary>
	/// Product deletion sits under the Category path segment but carries only the product id, not a
	/// category id.
	/// </summary>
	[Route("/ProductCatalog/Category/Product/{ProductId}/delete")]
	public class DeleteProduct : IReturnVoid
	{
		public int ProductId { get; set; }
	}
}
