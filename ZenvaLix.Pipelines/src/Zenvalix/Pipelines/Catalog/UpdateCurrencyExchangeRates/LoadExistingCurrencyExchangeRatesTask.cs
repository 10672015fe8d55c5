/*
 * Loads the stored exchange rates from the repository into the response list, so that later steps
 * can work on them. ExchangeRateRepository is a Mandatory property rather than a constructor
 * argument.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines.UpdateCurrencyExchangeRates;

namespace ZenvaLix.Pipelines.Catalog.UpdateCurrencyExchangeRates
{
    public class LoadExistingCurrencyExchangeRatesTask : IPipelineTask<IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>>
    {
        [Mandatory]
        public IRepository<CurrencyExchangeRate> ExchangeRateRepository { get; set; }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult> subject)
        {
            // AddRange appends to the list instead of replacing what it already holds.
            subject.Response.ExchangeRates.AddRange(ExchangeRateRepository.Select());

            return PipelineExecutionResult.Success;
        }
    }
}
