/*
 * Fetches a conversion rate for a currency pair from a JSON exchange-rate HTTP API by reading
 * rates[target] from the response body. When the request fails with a WebException, it logs the
 * status and any server error message through the injected logging service. It then falls back to
 * a rate stored in CurrencyExchangeRate for the same pair. LoggingService must be set before a
 * failure occurs, because both failure branches call it.
 */
using System.Configuration;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.ExchangeRateAPICurrencyConversion
{
    public class ExchangeRateAPICurrencyExchangeRateService : ICurrencyExchangeRateService
    {
        /// <summary>
        /// Both WebException branches use this to record the failure.
        /// </summary>
        [Mandatory]
        public ILoggingService LoggingService { get; set; }
        
        public decimal GetRateBetween(string sourceCurrencyCode, string targetCurrencyCode)
        {
            // Codes are concatenated unescaped into the query string.
            // The app setting zenvaLix:ExchangeRateApiUrl points the service at another server.
            WebRequest request = WebRequest.Create((ConfigurationManager.AppSettings["zenvaLix:ExchangeRateApiUrl"] ?? "https://api.exchangeratesapi.io/latest") + "?base=" + sourceCurrencyCode + "&symbols=" + targetCurrencyCode);
            request.ContentType = "application/json; charset=utf-8";
            // Starts at one; a handled failure is logged and gives the pair's stored rate, one
            // only for a pair that has none yet.
            decimal conversionRate = decimal.One;

            try
            {
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            var jsonResponse = sr.ReadToEnd();
                            // The rate is looked up under the same code that was sent as symbols,
                            // so for base EUR and symbols USD, the body's rates.USD becomes the
                            // rate.
                            conversionRate = JObject.Parse(jsonResponse)["rates"][targetCurrencyCode].Value<decimal>();
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // A null Response means no HTTP reply arrived, so only the WebException status and
                // message are available to log.
                if (ex.Response == null)
                {
                    LoggingService.Log<ExchangeRateAPICurrencyExchangeRateService>($"Error: {ex.Status}. Failed to get exchange rate between {sourceCurrencyCode} and {targetCurrencyCode}. Message: {ex.Message}");
                    return StoredRateOr(conversionRate, sourceCurrencyCode, targetCurrencyCode);
                }

                // The server replied with an error status, and its body is read as JSON whose
                // error member is logged with the status code.
                using (var response = ex.Response)
                {
                    // Get status code and message from response
                    var statuCode = ((HttpWebResponse)response).StatusCode.ToString();
                    using (Stream data = response.GetResponseStream())
                    {
                        var jsonResponse = new StreamReader(data).ReadToEnd();
                        JToken error = JObject.Parse(jsonResponse)["error"];
                        LoggingService.Log<ExchangeRateAPICurrencyExchangeRateService>($"Error: {statuCode}. Failed to get exchange rate between {sourceCurrencyCode} and {targetCurrencyCode}. Message from server: {error}");
                    }
                }
                return StoredRateOr(conversionRate, sourceCurrencyCode, targetCurrencyCode);
            }
            // Reached only on success, so the parsed rate is returned without consulting stored
            // rates.
            return conversionRate;
        }

        /// <summary>
        /// Takes the first stored rate matching both ISO codes and skips zero rates, so a pair
        /// stored only with rate zero gets the passed-in rate.
        /// </summary>
        private static decimal StoredRateOr(decimal rate, string sourceCurrencyCode, string targetCurrencyCode)
        {
            var stored = CurrencyExchangeRate.FirstOrDefault(x => x.FromCurrency.ISOCode == sourceCurrencyCode && x.ToCurrency.ISOCode == targetCurrencyCode && x.Rate != 0);
            return stored == null ? rate : stored.Rate;
        }
    }
}
