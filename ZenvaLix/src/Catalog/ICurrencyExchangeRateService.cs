/*
 * Declares a lookup returning a decimal rate for a source and target currency code pair.
 */
namespace ZenvaLix.Catalog
{
    public interface ICurrencyExchangeRateService
    {
        decimal GetRateBetween(string sourceCurrencyCode, string targetCurrencyCode);
    }
}
