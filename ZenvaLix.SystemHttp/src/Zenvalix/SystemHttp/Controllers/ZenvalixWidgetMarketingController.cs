/*
 * Supplies marketing campaigns for a timeline widget. The action takes the campaigns from the
 * security service and keeps the enabled ones whose end falls later than 90 days before today. It
 * maps each one to a TimelineObject with universal sortable date strings.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.SessionState;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.SystemHttp.Attributes; 
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Security.Marketing;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("Zenvalixapi/Widgets")]
    [IsAuthenticated]
    public class ZenvalixWidgetMarketingController : ApiController
    {[Route("Marketing/MarketingTimelineRequest/all")]
        public IHttpActionResult Get()
        {
            var service = ObjectFactory.Instance.Resolve<ISecurityService>();
            // Example: a campaign ending exactly at midnight 90 days ago is dropped because the
            // comparison is strict, while one ending later that same day is kept.
            var campaigns = service.GetCampaigns().Where(x => x.Enabled && x.EndsOn > DateTime.Now.Date.AddDays(-90)).ToList();


            // The "u" format gives strings shaped like yyyy-MM-dd HH:mm:ssZ, and it does not
            // convert the time to UTC first.
            var result = campaigns.Select(x => new TimelineObject
            {
                End = x.EndsOn.ToString("u"),
                Content = x.Name,
                Id = x.CampaignId.ToString(),
                Start = x.StartsOn.ToString("u")
            }).ToList();
            return Ok(result);
        }
    }
}
