/*
 * Adds a zero-rate placeholder to the response's exchange-rate list for each pair of non-deleted
 * currencies that has no rate there yet. A pair is checked in both directions, so one existing
 * rate covers both orders. The step only sees rates already in the response list, so it depends on
 * an earlier step having loaded the stored rates. Otherwise it adds a rate for every pair.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines.UpdateCurrencyExchangeRates;

namespace ZenvaLix.Pipelines.Catalog.UpdateCurrencyExchangeRates
{
    public class CreateCurrencyExchangeRateForCurrenciesTask : IPipelineTask<IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult>>
    {
        [Mandatory]
        public IRepository<Currency> CurrencyRepository { get; set; }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateCurrencyExchangeRatesRequest, UpdateCurrencyExchangeRatesResult> subject)
        {
            var exchangeRates = subject.Response.ExchangeRates;

            var currencies = CurrencyRepository.Select(x => !x.Deleted).ToList();

            // Each currency is paired with every currency after it in the list, which gives
            // n(n-1)/2 unordered pairs. For example, currencies A, B and C yield (A,B), (A,C) and
            // (B,C), but never (B,A).
            var currencyCombinations = currencies.SelectMany((value, index) => currencies.Skip(index + 1),
                (first, second) => new { first, second });

            foreach (var combination in currencyCombinations)
            {
                if (!exchangeRates.Any(x => !x.FromCurrency.Deleted && !x.ToCurrency.Deleted && 
                x.FromCurrency == combination.first && x.ToCurrency == combination.second || x.FromCurrency == combination.second && x.ToCurrency == combination.first))
                {
                    // The new rate runs from the earlier currency in the list to the later one. It
                    // gets a fresh Guid and a Rate of zero, which a later step can fill in.
                    subject.Response.ExchangeRates.Add(new CurrencyExchangeRate
                            {
                                FromCurrency = combination.first,
                                ToCurrency = combination.second,
                                Guid = System.Guid.NewGuid(),
                                Rate = decimal.Zero
                            });
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
