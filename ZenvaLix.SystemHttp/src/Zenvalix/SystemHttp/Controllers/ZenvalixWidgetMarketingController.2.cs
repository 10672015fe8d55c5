/*
 * Lists enabled marketing campaigns for a timeline widget, leaving out campaigns that ended too
 * long ago. Start and end are written with the "u" format, which does not convert them to UTC.
 */
using System.Linq;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Marketing;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("zenvalixapi/Widgets")]
    [IsAuthenticated]
    public class ZenvalixWidgetMarketingController : ApiController
    {
        [Route("Marketing/MarketingTimelineRequest/all")]
        public IHttpActionResult Get()
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            // EndsOn is compared strictly with midnight of today minus 90 days, so a campaign
            // ending exactly at that midnight is left out.
            var result = securityService.GetCampaigns().Where(x => x.Enabled && x.EndsOn > System.DateTime.Now.Date.AddDays(-90)).Select(x => new TimelineObject
            {
                Id = x.CampaignId.ToString(),
                Content = x.Name,
                End = x.EndsOn.ToString("u"),
                Start = x.StartsOn.ToString("u"),
            }).ToList();

            return Ok(result);
        }
    }
}
