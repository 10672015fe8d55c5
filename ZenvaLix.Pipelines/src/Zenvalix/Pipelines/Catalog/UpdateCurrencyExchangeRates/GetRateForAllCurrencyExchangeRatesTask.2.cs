/*
 * Fills in the rate of every exchange rate on the response by asking the injected exchange rate
 * service for the rate between the two currencies' ISO codes.
 */
namespace ZenvaLix.Pipelines.Catalog.UpdateCurrencyExchangeRates
{
    using ZenvaLix.Catalog;
    using Infrastructure.Components.Windsor;
    using ZenvaLix.Pipelines.UpdateCurrencyExchangeRates;

    public class GetRateForAllCurrencyExchangeRatesTask : IPipelineTask<IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>>
    {
        [Mandatory]
        public ICurrencyExchangeRateService CurrencyExchangeRateService { get; set; }
        
        public PipelineExecutionResult Execute(IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult> subject)
        {
            // Loaded rates are overwritten here along with the new zero placeholders.
            foreach (var exchangeRate in subject.Response.ExchangeRates)
            {
                exchangeRate.Rate = CurrencyExchangeRateService.GetRateBetween(exchangeRate.FromCurrency.ISOCode, exchangeRate.ToCurrency.ISOCode);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
