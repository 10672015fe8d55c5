/*
 * Answers GET requests at the route prefix root by resolving a feed service from the object
 * factory and returning its feed as JSON.
 */
using System;
using System.Web.Http;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.Infrastructure;
using ZenvaLix.Dashboard.Models;
using ZenvaLix.Dashboard;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/feed")]
    public class ZenvalixFeedController : ApiController
    {
        [Route("")]
        [HttpGet]
        public IHttpActionResult Index()
        {
            // The service is looked up on each request, so whatever the factory has registered at
            // that moment is used.
            var feedService = ObjectFactory.Instance.Resolve<IFeedService>();

            return Json(feedService.GetFeed());
        }
    }
}
