/*
 * Deletes a campaign or a campaign item through named pipelines resolved from ObjectFactory. Each
 * action looks the entity up, answers 400 if it does not exist, answers 403 if ISecurityService
 * denies access to the campaign, and only then runs the delete pipeline.
 */
using System.Net;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Marketing;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers
{
    [IsAuthenticated]
    [RoutePrefix("Zenvalixapi/Marketing")]
    public class ZenvalixMarketingDeleteController : ApiController
    {
        [Route("Campaign/{campaignId}/delete")]
        public IHttpActionResult DeleteCampaign(int campaignId)
        {
            // Resolved by the name "DeleteCampaign", so the registration must use exactly that
            // key.
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<Campaign>>("DeleteCampaign");
            var campaign = Campaign.Get(campaignId);

            if (campaign == null)
            {
                return this.BadRequest($"Campaign with id {campaignId} was not found");
            }

            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            // This class carries no role attribute, so this check is what limits deletes to
            // campaigns the current user may access.
            if (!securityService.CanAccessCampaign(campaign))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            pipeline.Execute(campaign);

            return this.Ok();
        }

        [Route("CampaignItem/{campaignItemId}/delete")]
        public IHttpActionResult DeleteCampaignItem(int campaignItemId)
        { 
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<CampaignItem>>("DeleteCampaignItem");
            var campaignItem = CampaignItem.Get(campaignItemId);

            if (campaignItem == null)
            {
                return this.BadRequest($"CampaignItem with id {campaignItemId} was not found");
            }
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            // An item is judged by its parent campaign, so a user who can access the campaign can
            // delete any of its items.
            if (!securityService.CanAccessCampaign(campaignItem.Campaign))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            pipeline.Execute(campaignItem);

            return this.Ok();
        }
    }
}
