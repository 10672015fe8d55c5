/*
 * Overwrites the Rate of each entry in the response's exchange-rate list with the value the
 * currency exchange rate service returns for the two currencies' ISO codes. This includes zero
 * placeholders added earlier in the list.
 */
using ZenvaLix.Catalog;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines.UpdateCurrencyExchangeRates;

namespace ZenvaLix.Pipelines.Catalog.UpdateCurrencyExchangeRates
{
    public class GetRateForAllCurrencyExchangeRatesTask : IPipelineTask<IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>>
    {
        [Mandatory]
        public ICurrencyExchangeRateService CurrencyExchangeRateService { get; set; }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult> subject)
        {
            foreach(var rate in subject.Response.ExchangeRates)
            {
                // An entry whose rate, currency or ISO code is null is skipped and keeps its
                // current Rate instead of causing an exception.
                if(rate?.FromCurrency?.ISOCode != null && rate?.ToCurrency?.ISOCode != null)
                {
                    rate.Rate = CurrencyExchangeRateService.GetRateBetween(rate.FromCurrency.ISOCode, rate.ToCurrency.ISOCode);
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
