/*
 * ServiceStack request whose StoreName is filled from the route's last segment; it declares a list
 * of CurrencySummary as its response.
 */
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Api.Model;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/Orders/CurrencySummaryToday/{StoreName}")]
    public class CurrencySummaryTodayRequest : IReturn<IList<CurrencySummary>>
    {
        public string StoreName { get; set; }
    }
}
