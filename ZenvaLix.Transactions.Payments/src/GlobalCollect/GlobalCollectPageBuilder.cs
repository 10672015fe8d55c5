using ZenvaLix.Infrastructure.Configuration;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using ZenvaLix.Infrastructure.Logging;
using System.Security;
using ZenvaLix.Transactions.Payments.Configuration;
using ZenvaLix.Transactions;

namespace ZenvaLix.Transactions.Payments.GlobalCollect
{
	public class GlobalCollectPageBuilder : AbstractPageBuilder
	{
		private readonly ILoggingService _loggingService;
		private readonly GlobalCollectPaymentMethodServiceConfigurationSection _configuration;
		private readonly IGlobalCollectService _globalCollectService;

		public GlobalCollectPageBuilder(ILoggingService loggingService, CommerceConfigurationProvider configProvider, IGlobalCollectService globalCollectService)
		{
			_loggingService = loggingService;
			_configuration = configProvider.GetSection<GlobalCollectPaymentMethodServiceConfigurationSection>();
			_globalCollectService = globalCollectService;
		}

		protected override void BuildHead(StringBuilder page)
		{
			page.Append("<title>GlobalCollect</title>");
			page.Append("<script type=\"text/javascript\" src=\"https://ajax.googleapis.com/ajax/libs/jquery/1.4.2/jquery.min.js\"></script>");
			// In Debug mode the form is not submitted automatically.
			if (!_configuration.Debug) { 
				page.Append("<script type=\"text/javascript\">$(function(){ $('form').submit();});</script>");
			}
		}

		protected override void BuildBody(StringBuilder page, PaymentRequest paymentRequest)
		{
			// The order must be registered and saved before redirecting. Redirect with endResponse
			// true ends the request, and nothing after it runs.
			IPaymentData paymentData = CallInsertOrderWithPayment(paymentRequest);

            System.Web.HttpContext.Current.Response.Redirect(paymentData.FormAction, true);

            // the following code isn't reached, since the Response.Redirect will fail above - this is by design
            page.Append(string.Format("<form method=\"{0}\" action=\"{1}\">", paymentData.FormMethod, System.Web.HttpUtility.UrlEncode(paymentData.FormAction)));
            page.Append("</form>");
		}

		/// <summary>
		/// Calls InsertOrderWithPayment. Updates the Payment entity once the call has been succesfully completed. Returns an IPaymentData resulting from this call.
		/// </summary>
		/// <param name="paymentRequest">The PaymentRequest used to retrieve necessary data for the call.</param>
		/// <returns>Returns the IPaymentData returned from the existing call to the web service.</returns>
		private IPaymentData CallInsertOrderWithPayment(PaymentRequest paymentRequest)
		{
			var payment = paymentRequest.Payment;
			int paymentProductId = TryGetPaymentProductIdFromPayment(payment);

			// The cast drops anything below a cent, so 19.99 becomes 1999 and 12.345 becomes 1234.
			long amount = (long)(paymentRequest.Amount.Value * 100); //Global Collect wants the amount in lowest possible denomination, which for all currencies is 1/100th
			string currencyCode = paymentRequest.Amount.Currency.ISOCode;
			string locale = paymentRequest.Amount.Culture.TwoLetterISOLanguageName;
			string country = TryGetCountryFromCustomerOrPayment(paymentRequest);
			string merchantReference = GetMerchantReference(payment);
			string returnUrl = GetCallbackUrl(_configuration.ResultUrl, paymentRequest.Payment);


			var createPaymentRequest = new CreatePaymentRequestDto(amount, currencyCode, country, locale, merchantReference, paymentProductId, returnUrl);
			List<IPaymentData> paymentDatas = _globalCollectService.CreatePayment(createPaymentRequest).ToList();

			// Zero or several results throw before anything is written to the payment.
			if (paymentDatas.Count() != 1)
				throw new SecurityException("Did not receive the expected number of payments from Global Collect");

			IPaymentData paymentData = paymentDatas.Single();

			LogPaymentDataReceived(paymentData);

			// These references must be saved here, before BuildBody redirects, or they would be
			// lost when the request ends.
			payment["Mac"] = paymentData.Mac;
			payment["Ref"] = paymentData.Ref;
			payment["ReturnMac"] = paymentData.ReturnMac;
			payment["OrderId"] = paymentData.OrderId.ToString(CultureInfo.InvariantCulture);
			// The product id used is stored so a later call reads it back instead of the
			// configured default.
			payment["PaymentProductId"] = paymentProductId.ToString(CultureInfo.InvariantCulture);
			payment.TransactionId = paymentData.PaymentReference;
			payment.Save();

			return paymentData;
		}

		/// <summary>
		/// Logs details of the received payment data.
		/// </summary>
		/// <param name="paymentData">The data to log</param>
		private void LogPaymentDataReceived(IPaymentData paymentData)
		{
			string logMessage = string.Format("Received payment data from Global Collect: OrderId '{0}', OrderStatus '{1}', FormMethod '{2}', FormAction '{3}'", 
				paymentData.OrderId, paymentData.StatusId, paymentData.FormMethod, paymentData.FormAction);
			_loggingService.Log<GlobalCollectPageBuilder>(logMessage);
		}

		/// <summary>
		/// Try to retrieve the customer address country or a country from the payment. If nothing is found return the country from configuration.
		/// </summary>
		/// <param name="paymentRequest">The PaymentRequest used to retrieve necessary data.</param>
		/// <returns>The CultureInfo country.</returns>
		private string TryGetCountryFromCustomerOrPayment(PaymentRequest paymentRequest)
		{
			// Fallback order is billing address country, then the payment's Country field, then
			// configuration.
			if(paymentRequest.PurchaseOrder.BillingAddress != null && !string.IsNullOrWhiteSpace(paymentRequest.PurchaseOrder.BillingAddress.Country.TwoLetterISORegionName))
				return paymentRequest.PurchaseOrder.BillingAddress.Country.TwoLetterISORegionName;

			if (!string.IsNullOrEmpty(paymentRequest.Payment["Country"]))
				return paymentRequest.Payment["Country"];

			return _configuration.Country;
		}

		private int TryGetPaymentProductIdFromPayment(ZenvaLix.EntitiesV2.Payment payment)
		{
			string paymentProductIdFromPayment = payment["PaymentProductId"];
			int paymentProductId;

			// A missing or non-numeric stored value falls back to the configured default.
			if (!string.IsNullOrEmpty(paymentProductIdFromPayment) && int.TryParse(paymentProductIdFromPayment, out paymentProductId))
				return paymentProductId;

			return _configuration.PaymentProductId;
		}

		/// <summary>
		/// Returns ReferenceId if set, else the stored MerchantReference, else a newly issued order
		/// number.
		/// </summary>
		private static string GetMerchantReference(ZenvaLix.EntitiesV2.Payment payment)
		{
			// If payment reference ID was set, use it as merchant reference.
			if (!string.IsNullOrEmpty(payment.ReferenceId))
			{
				return payment.ReferenceId;
			}

			// A new order number is written to both fields so later calls return the same
			// reference. It is persisted only by the Save in CallInsertOrderWithPayment.
			if (string.IsNullOrEmpty(payment["MerchantReference"]))
			{
				var checkoutService = new Transactions.CheckoutService();
				string orderNumber = checkoutService.GetOrderNumber("Default Payment Reference");

				payment["MerchantReference"] = orderNumber;
				payment.ReferenceId = orderNumber;
			}

			return payment["MerchantReference"];
		}
	}
}
