/*
 * Appends all exchange rates from the repository to the response list, so the pair-creating step
 * can recognise pairs that are already stored.
 */
namespace ZenvaLix.Pipelines.Catalog.UpdateCurrencyExchangeRates
{
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure.Components.Windsor;

    using Pipelines.UpdateCurrencyExchangeRates;

    public class LoadExistingCurrencyExchangeRatesTask : IPipelineTask<IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>>
    {
        [Mandatory]
        public IRepository<CurrencyExchangeRate> ExchangeRateRepository { get; set; }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult> subject)
        {
            // AddRange appends, so any entries already in the list stay.
            subject.Response.ExchangeRates.AddRange(ExchangeRateRepository.Select());

            return PipelineExecutionResult.Success;
        }
    }
}
