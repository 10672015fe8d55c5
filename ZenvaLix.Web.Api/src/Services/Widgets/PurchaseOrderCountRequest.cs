/*
 * Input to OrdersService's order count: OrderStatusNames is split on commas, and DateInterval
 * picks the start of the window.
 */
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Api.Model;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/Orders/Count")]
    public class PurchaseOrderCountRequest : IReturn<IList<PurchaseOrderCount>>
    {
        public string DateInterval { get; set; }
        public string OrderStatusNames { get; set; }
    }
}
