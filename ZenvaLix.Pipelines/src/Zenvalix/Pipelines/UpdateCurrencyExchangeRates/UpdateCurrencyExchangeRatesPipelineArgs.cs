/*
 * Pairs the exchange rate update request with its result, so the pipeline's tasks share one
 * object. The request carries no values, and the rates build up in the result's list.
 */
namespace ZenvaLix.Pipelines.UpdateCurrencyExchangeRates
{
    public class UpdateCurrencyExchangeRatesPipelineArgs : IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>
    {
        public UpdateCurrencyExchangeRatesPipelineArgs(UpdateCurrencyExchangeRatesRequest request, UpdateCurrencyExchangeRatesResult response)
        {
            Request = request;
            Response = response;
        }

        public UpdateCurrencyExchangeRatesRequest Request { get; set; }

        public UpdateCurrencyExchangeRatesResult Response { get; set; }
    }
}
