/*
 * This request deletes an order number series entry whose id comes from the URL segment and
 * returns nothing.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.Api.Web.DataTransferObjects;

namespace ZenvaLix.Api.Web.Services.Settings.Orders
{
    [Route("/Settings/Orders/OrderNumber/{OrderNumberId}/delete")]
    public class DeleteOrderNumber : IReturnVoid
    {
        public int OrderNumberId { get; set; }
    }
}
