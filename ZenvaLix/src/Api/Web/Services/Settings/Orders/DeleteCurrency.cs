/*
 * This request deletes a currency whose id comes from the URL segment and returns no body.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.Api.Web.DataTransferObjects;

namespace ZenvaLix.Api.Web.Services.Settings.Orders
{
    [Route("/Settings/Orders/Currency/{CurrencyId}/delete")]
    public class DeleteCurrency : IReturnVoid
    {
        public int CurrencyId { get; set; }
    }
}
