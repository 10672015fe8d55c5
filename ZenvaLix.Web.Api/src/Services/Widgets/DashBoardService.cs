/*
 * Declares the request types and routes for the dashboard order widgets. These are a batched order
 * search filtered by a date interval and order status names, plus requests that list all intervals
 * and all order statuses as strings.
 */
using System.Collections.Generic;
using System.Web;
using NHibernate.Linq;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Runtime;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/Orders/Search")]
    public class PurchaseOrderSearchRequest : IReturn<IList<PurchaseOrderWidgetSummary>>
    {
        public string DateInterval { get; set; }
        public string OrderStatusNames { get; set; }
        /// <summary>
        /// Skip and BatchSize are ints, so they stay at 0 when they are not set.
        /// </summary>
        public int Skip { get; set; }
        public int BatchSize { get; set; }
    }

    [Route("/Widgets/Orders/Interval/all")]
    public class IntervalsRequest : IReturn<IList<string>>
    {
        
    }

    [Route("/Widgets/Orders/OrderStatuses/all")]
    public class OrderStatusesRequest : IReturn<IList<string>>
    {

    }
}
