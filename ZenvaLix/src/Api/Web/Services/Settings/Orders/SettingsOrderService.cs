/*
 * Declares routes and integer ids for deleting shipping methods, payment methods and countries;
 * each DTO binds its id from the route segment of the same name and returns nothing.
 */
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Api.Web.Services.Settings.Orders
{
    [Route("/Settings/Orders/ShippingMethod/{ShippingMethodId}/delete")]
    public class DeleteShippingMethod : IReturnVoid
    {
        public int ShippingMethodId { get; set; }
    }

    [Route("/Settings/Orders/PaymentMethod/{PaymentMethodId}/delete")]
    public class DeletePaymentMethod : IReturnVoid
    {
        public int PaymentMethodId { get; set; }
    }
    [Route("/Settings/Orders/Country/{CountryId}/delete")]
    public class DeleteCountry : IReturnVoid
    {
        public int CountryId { get; set; } 
    }
}
