/*
 * Route DTOs for deleting a marketing campaign or a campaign item, with the int id taken from the
 * path.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.Api.Services.Delete.Marketing
{
	[Route("/Marketing/Campaign/{CampaignId}/delete")]
	public class DeleteCampaign : IReturnVoid
	{
		public int CampaignId { get; set; }
	}

	[Route("/Marketing/CampaignItem/{CampaignItemId}/delete")]
	public class DeleteCampaignItem : IReturnVoid
	{
		public int CampaignItemId { get; set; }
	}
}
