namespace ZenvaLix.Transactions.Currencies
{
    using ZenvaLix.Transactions.Currencies.Models;

    /// <summary>
    /// Currency reads for the v2 API.
    /// </summary>
    public interface ICurrencyService
    {
        GetAllCurrenciesResponse GetAll(GetAllCurrenciesRequest request);
    }
}
