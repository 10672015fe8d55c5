/*
 * Answers an authenticated GET with the feed service's result as JSON, resolving the service from
 * the container on each request.
 */
using System.Web.Http;
using ZenvaLix.Dashboard;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/feed")]
    public class FeedController : ApiController
    {
        /// <summary>
        /// An empty route template maps this action to the prefix path itself, Zenvalixapi/v2/feed.
        /// </summary>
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
