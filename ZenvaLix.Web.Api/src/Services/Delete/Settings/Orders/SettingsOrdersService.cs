/*
 * Deletes shipping methods, payment methods, countries, currencies and order number series for
 * authenticated settings-role users, uncached. Each goes through one predicate delete on the
 * entity's id, without loading it or running a pipeline.
 */
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Api.Services.Delete.Settings.Orders;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Delete.Settings.Orders
{
	[IsAuthenticated]
	[IsInRole(typeof(SettingsRole))]
	[NoCache]
	public class SettingsOrdersService : Service, IWebService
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

		/// <summary>
		/// Currency is written with its full namespace, ZenvaLix.EntitiesV2, so the call binds to
		/// that entity type.
		/// </summary>
		public void Delete(DeleteCurrency request)
		{
			ZenvaLix.EntitiesV2.Currency.Delete(x => x.CurrencyId == request.CurrencyId);
		}

		public void Delete(DeleteOrderNumber request)
		{
			OrderNumberSerie.Delete(x => x.OrderNumberId == request.OrderNumberId);
		}
	}
}
