/*
 * Deletes price groups and product relation types for authenticated settings-role users. Each is
 * removed by a predicate on its id, with no entity load and no pipeline.
 */
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Api.Services.Delete.Settings.Catalog;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Delete.Settings.Catalog
{
	[IsAuthenticated]
	[NoCache]
	[IsInRole(typeof(SettingsRole))]
	public class SettingsCatalogService : Service, IWebService
	{
		public void Delete(DeleteCatalogPriceGroup request)
		{
			PriceGroup.Delete(x => x.PriceGroupId == request.PriceGroupId);
		}

		/// <summary>
		/// The request's ProductRelationId is matched against the entity's ProductRelationTypeId.
		/// </summary>
		public void Delete(DeleteCatalogProductRelation request)
		{
			ProductRelationType.Delete(x => x.ProductRelationTypeId == request.ProductRelationId);
		}
	}
}
