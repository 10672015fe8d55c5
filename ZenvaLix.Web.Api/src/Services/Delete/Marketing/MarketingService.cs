/*
 * Deletes campaigns and campaign items for authenticated users in the marketing role, with
 * responses not cached.
 */
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Api.Services.Delete.Marketing;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Delete.Marketing
{
	[IsAuthenticated]
	[NoCache]
	[IsInRole(typeof(MarketingRole))]
	public class MarketingService : Service, IWebService
	{
		/// <summary>
		/// Campaigns are deleted directly by a predicate on the id.
		/// </summary>
		public void Delete(DeleteCampaign request)
		{
			Campaign.Delete(x => x.CampaignId == request.CampaignId);
		}
	
		/// <summary>
		/// Campaign items are loaded first because the DeleteCampaignItem pipeline takes the entity
		/// rather than the id.
		/// </summary>
		public void Delete(DeleteCampaignItem request)
		{
			var campaignItem = CampaignItem.FirstOrDefault(x => x.CampaignItemId == request.CampaignItemId);
			ObjectFactory.Instance.Resolve<IPipeline<CampaignItem>>("DeleteCampaignItem").Execute(campaignItem);
		}
	}
}
