/*
 * Parameterless ServiceStack request on a fixed route, declared to return a list of
 * TimelineObject.
 */
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Api.Model;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/Marketing/MarketingTimelineRequest/all")]
    public class MarketingTimelineRequest : IReturn<IList<TimelineObject>>
    {
    }
}
