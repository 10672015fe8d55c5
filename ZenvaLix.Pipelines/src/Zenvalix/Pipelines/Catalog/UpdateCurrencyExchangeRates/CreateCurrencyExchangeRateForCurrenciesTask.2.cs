/*
 * Adds a placeholder exchange rate, with Rate 0 and a fresh Guid, for each unordered pair of
 * non-deleted currencies that the response list does not already cover. It checks only rates
 * already on the response. Stored rates must therefore be loaded into that list before this runs,
 * or their pairs are added again.
 */
namespace ZenvaLix.Pipelines.Catalog.UpdateCurrencyExchangeRates
{
    using System;
    using System.Linq;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure.Components.Windsor;

    using Pipelines.UpdateCurrencyExchangeRates;

    public class CreateCurrencyExchangeRateForCurrenciesTask : IPipelineTask<IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>>
    {
        [Mandatory]
        public IRepository<Currency> CurrencyRepository { get; set; }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult> subject)
        {
            var result = subject.Response.ExchangeRates;
            var currencies = CurrencyRepository.Select(x=>!x.Deleted).ToList();

            // SelectMany pairs each currency with the ones after it, so three currencies A, B and
            // C give A-B, A-C and B-C, each pair once.
            foreach (var combination in currencies.SelectMany((value, index) => currencies.Skip(index + 1), (first, second) => new { first, second }))
            {
                // Skip already created combinations
                if (result.Any(x => x.FromCurrency.Deleted ==false && x.ToCurrency.Deleted== false && x.FromCurrency == combination.first && x.ToCurrency == combination.second ||
                    x.FromCurrency == combination.second && x.ToCurrency == combination.first))
                    continue;

                // else create combination
                subject.Response.ExchangeRates.Add(new CurrencyExchangeRate()
                {
                    FromCurrency = combination.first,
                    ToCurrency = combination.second,
                    Guid = Guid.NewGuid(),
                    Rate = 0
                });
            }

            return PipelineExecutionResult.Success;
        }
    }
}
