using ZenvaLix.Pipelines.Initialization;
using ZenvaLix.Pipelines.UpdateCurrencyExchangeRates;

namespace ZenvaLix.Pipelines.Initialize
{
    /// <summary>
    /// Startup task that runs the "UpdateCurrencyExchangeRates" pipeline, so the stored rates that
    /// currency conversions read hold the exchange rate service's rates for every pair of currencies.
    /// </summary>
    public class UpdateCurrencyExchangeRatesTask : IPipelineTask<InitializeArgs>
    {
        public PipelineExecutionResult Execute(InitializeArgs subject)
        {
            PipelineFactory.Create<IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>>("UpdateCurrencyExchangeRates")
                .Execute(new UpdateCurrencyExchangeRatesPipelineArgs(new UpdateCurrencyExchangeRatesRequest(), new UpdateCurrencyExchangeRatesResult()));
            return PipelineExecutionResult.Success;
        }
    }
}
