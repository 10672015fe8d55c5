/*
 * Route DTOs for deleting order settings: shipping methods, payment methods, countries, currencies
 * and order number series. Each takes its int id from the URL path.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.Api.Services.Delete.Settings.Orders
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

	[Route("/Settings/Orders/Currency/{CurrencyId}/delete")]
	public class DeleteCurrency : IReturnVoid
	{
		public int CurrencyId { get; set; }
	}

	/// <summary>
	/// The handling service matches this OrderNumberId against the OrderNumberId of
	/// OrderNumberSerie.
	/// </summary>
	[Route("/Settings/Orders/OrderNumber/{OrderNumberId}/delete")]
	public class DeleteOrderNumber : IReturnVoid
	{
		public int OrderNumberId { get; set; }
	}
}
