namespace ZenvaLix.Transactions.Currencies.Models
{
    /// <summary>
    /// A page of currencies, optionally narrowed to ISO codes containing SearchTerm.
    /// </summary>
    public class GetAllCurrenciesRequest
    {
        public GetAllCurrenciesRequest(int limit, string searchTerm, int startAt)
        {
            Limit = limit;
            SearchTerm = searchTerm;
            StartAt = startAt;
        }

        public int Limit { get; }

        public string SearchTerm { get; }

        public int StartAt { get; }
    }
}
