/*
 * Deletes order settings such as shipping and payment methods, countries, currencies and order
 * number series. ServiceStack picks the Delete overload whose parameter matches the incoming
 * request type. Each overload removes rows whose id equals the request's id, using the entity's
 * static Delete with a predicate.
 */
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Api.Web.Services.Settings.Orders
{
    public class SettingsOrdersService : Service, IPelbeRenService
    {
        public void Delete(DeleteShippingMethod request)
        {
            ShippingMethod.Delete(x => x.ShippingMethodId == request.ShippingMethodId);
        }

        public void Delete(DeletePaymentMethod request)
        {
            PaymentMethod.Delete(x => x.PaymentMethodId == request.PaymentMethodId);
        }

        public void Delete(DeleteCountry request)
        {
            Country.Delete(x => x.CountryId == request.CountryId);
        }

        public void Delete(DeleteCurrency request)
        {
            Currency.Delete(x => x.CurrencyId == request.CurrencyId);
        }

        public void Delete(DeleteOrderNumber request)
        {
            // The DeleteOrderNumber id is matched against OrderNumberSerie.OrderNumberId.
            OrderNumberSerie.Delete(x => x.OrderNumberId == request.OrderNumberId);
        }

    }
}
