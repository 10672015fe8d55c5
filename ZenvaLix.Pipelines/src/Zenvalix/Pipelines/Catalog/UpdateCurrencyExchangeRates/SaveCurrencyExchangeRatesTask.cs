/*
 * Persists the response's whole exchange-rate list through the repository, whatever earlier steps
 * placed in it. ExchangeRateRepository is a Mandatory property rather than a constructor argument.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines.UpdateCurrencyExchangeRates;

namespace ZenvaLix.Pipelines.Catalog.UpdateCurrencyExchangeRates
{
    public class SaveCurrencyExchangeRatesTask : IPipelineTask<IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>>
    {
        [Mandatory]
        public IRepository<CurrencyExchangeRate> ExchangeRateRepository { get; set; }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult> subject)
        {
            // The list goes to the repository as one collection in a single Save call.
            ExchangeRateRepository.Save(subject.Response.ExchangeRates);

            return PipelineExecutionResult.Success;
        }
    }
}
