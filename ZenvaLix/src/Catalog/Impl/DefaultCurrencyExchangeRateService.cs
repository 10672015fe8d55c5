/*
 * Always reports a rate of exactly one, whatever currency codes are passed.
 */
namespace ZenvaLix.Catalog.Impl
{
    public class DefaultCurrencyExchangeRateService : ICurrencyExchangeRateService 
    {
        public decimal GetRateBetween(string sourceCurrencyCode, string targetCurrencyCode)
        {
            return decimal.One;
        }
    }
}
