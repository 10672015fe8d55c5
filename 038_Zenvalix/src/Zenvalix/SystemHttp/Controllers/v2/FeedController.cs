using System.Web.Http;
using Zenvalix.Dashboard;
using Zenvalix.Infrastructure;
using Zenvalix.SystemHttp.Attributes;

namespace Zenvalix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/feed")]
    public class FeedController : ApiController
    {
        [Route]
        [HttpGet]
        public IHttpActionResult Index()
        {
            // Resolved per request from the container rather than injected.
            var feedService = ObjectFactory.Instance.Resolve<IFeedService>();

            return Json(feedService.GetFeed());
        }
    }
}
