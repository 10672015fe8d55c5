namespace ZenvaLix.Transactions.Currencies.Models
{
    using System.Collections.Generic;
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// A page of currencies; TotalCount counts every match.
    /// </summary>
    public class GetAllCurrenciesResponse
    {
        public IReadOnlyCollection<Currency> Currencies { get; set; }

        public int TotalCount { get; set; }
    }
}
