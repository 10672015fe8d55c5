/*
 * Handles DELETE requests for campaigns and campaign items, each deleting the entity whose id
 * matches the integer bound from its route.
 */
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Api.Web.Services.Marketing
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

    public class MarketingService : Service, IPelbeRenService
    {
        public void Delete(DeleteCampaign request)
        {
            Campaign.Delete(x => x.CampaignId == request.CampaignId);
        }

        /// <summary>
        /// Deletes a single item by its own id; this handler leaves the campaign it belongs to in
        /// place.
        /// </summary>
        public void Delete(DeleteCampaignItem request)
        {
            CampaignItem.Delete(x => x.CampaignItemId == request.CampaignItemId);
        }
    }
}
