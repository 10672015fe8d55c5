/*
 * Persists the whole exchange rate list on the response through the injected repository in one
 * Save call, loaded and new entries alike, then returns Success.
 */
namespace ZenvaLix.Pipelines.Catalog.UpdateCurrencyExchangeRates
{
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure.Components.Windsor;

    using Pipelines.UpdateCurrencyExchangeRates;

    public class SaveCurrencyExchangeRatesTask : IPipelineTask<IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>>
    {
        /// <summary>
        /// Marked Mandatory and set by property rather than by constructor.
        /// </summary>
        [Mandatory]
        public IRepository<CurrencyExchangeRate> ExchangeRateRepository { get; set; }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult> subject)
        {
            ExchangeRateRepository.Save(subject.Response.ExchangeRates);

            return PipelineExecutionResult.Success;
        }
    }
}
