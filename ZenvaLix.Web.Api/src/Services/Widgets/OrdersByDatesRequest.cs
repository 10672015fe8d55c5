/*
 * ServiceStack request taking StoreName from its route and declared to return a list of
 * CoordinatesData.
 */
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Api.Model;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/Orders/OrdersByDates/{StoreName}")]
    public class OrdersByDatesRequest : IReturn<IList<CoordinatesData>>
    {
        public string StoreName { get; set; }
    }
}
