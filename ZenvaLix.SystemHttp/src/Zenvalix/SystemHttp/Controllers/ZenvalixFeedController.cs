/*
 * Returns the feed from the feed service as JSON to any authenticated caller, with no parameters
 * or filtering in the controller.
 */
namespace ZenvaLix.SystemHttp.Controllers
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Net.Http;
    using global::System.Net.Http.Headers;
    using global::System.Web.Http;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Dashboard;
    using global::ZenvaLix.Dashboard.Models;
    using global::ZenvaLix.SystemHttp.Attributes;

    [IsAuthenticated]
    [System.Web.Http.RoutePrefix("zenvalixapi/feed")]
    public class ZenvalixFeedController: ApiController
    {
        [System.Web.Http.Route("getFeed")]
        public IHttpActionResult GetFeed()
        {
            var feedService = ObjectFactory.Instance.Resolve<IFeedService>();
            // The service is resolved on each request.
            return this.Json(feedService.GetFeed());
        }
    }
}
