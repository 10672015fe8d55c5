/*
 * Deletes marketing campaigns and campaign items through named pipelines resolved from
 * ObjectFactory. Each action loads the entity by id and returns 400 if it is absent and 403 if the
 * campaign access check fails. Otherwise it runs the pipeline and returns 200 OK.
 */
namespace ZenvaLix.SystemHttp.Controllers
{
    using global::System.Net;
    using global::System.Web.Http;
    using global::ZenvaLix;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Pipelines;
    using global::ZenvaLix.SystemHttp.Attributes;
    using SecurityExtensions = global::ZenvaLix.Security.Marketing.SecurityExtensions;

    [IsAuthenticated]
    [RoutePrefix("zenvalixapi/Marketing")]
    public class ZenvalixMarketingDeleteController : ApiController
    {
        [System.Web.Http.Route("Campaign/{campaignId}/delete")]
        public IHttpActionResult DeleteCampaign(int campaignId)
        {
            // The pipeline is resolved before the campaign is looked up, even when that lookup
            // then fails.
            var deleteCampaignPipeline = ObjectFactory.Instance.Resolve<IPipeline<Campaign>>("DeleteCampaign");           
            var campaign = Campaign.Get(campaignId);

            if (campaign == null)
                return this.BadRequest(string.Format("Campaign with id {0} was not found", campaignId));
            // Deletion is gated on access to the campaign through the marketing
            // SecurityExtensions, with no separate delete permission checked here.
            if (!SecurityExtensions.CanAccessCampaign(ObjectFactory.Instance.Resolve<Security.ISecurityService>(), campaign))
                return this.StatusCode(HttpStatusCode.Forbidden);

            deleteCampaignPipeline.Execute(campaign);
            return this.Ok();
        }

        [System.Web.Http.Route("CampaignItem/{campaignItemId}/delete")]
        public IHttpActionResult DeleteCampaignItem(int campaignItemId)
        {
            var deleteCampaignItemPipeline = ObjectFactory.Instance.Resolve<IPipeline<CampaignItem>>("DeleteCampaignItem");
            var campaignItem = CampaignItem.Get(campaignItemId);

            if (campaignItem == null)
                return this.BadRequest(string.Format("CampaignItem with id {0} was not found", campaignItemId));
            // An item is authorized through its parent campaign, so whoever may access the
            // campaign may delete its items.
            if (!SecurityExtensions.CanAccessCampaign(ObjectFactory.Instance.Resolve<Security.ISecurityService>(), campaignItem.Campaign))
                return this.StatusCode(HttpStatusCode.Forbidden);

            deleteCampaignItemPipeline.Execute(campaignItem);
            return this.Ok();
        }
    }
}
