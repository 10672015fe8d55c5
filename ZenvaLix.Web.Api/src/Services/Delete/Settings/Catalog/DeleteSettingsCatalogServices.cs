/*
 * Route DTOs for deleting a price group or a product relation type from catalog settings, with the
 * id bound from the path.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.Api.Services.Delete.Settings.Catalog
{
	[Route("/Settings/Catalog/PriceGroup/{PriceGroupId}/delete")]
	public class DeleteCatalogPriceGroup : IReturnVoid
	{
		public int PriceGroupId { get; set; }
	}

	[Route("/Settings/Catalog/ProductRelation/{ProductRelationId}/delete")]
	public class DeleteCatalogProductRelation : IReturnVoid
	{
		public int ProductRelationId { get; set; }
	}
}
