using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.UpdateCurrencyExchangeRates
{
    /// <summary>
    /// The exchange rates the tasks load, add, price and save, in that order.
    /// </summary>
    public class UpdateCurrencyExchangeRatesResult
    {
        public UpdateCurrencyExchangeRatesResult()
        {
            ExchangeRates = new List<CurrencyExchangeRate>();
        }

        public List<CurrencyExchangeRate> ExchangeRates { get; set; }
    }
}
