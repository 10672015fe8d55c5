namespace ZenvaLix.Pipelines.UpdateCurrencyExchangeRates
{
    /// <summary>
    /// Starts an update of the exchange rates between every pair of currencies; it carries no
    /// values of its own.
    /// </summary>
    public class UpdateCurrencyExchangeRatesRequest : PipelineRequest
    {
    }
}
