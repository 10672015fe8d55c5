/*
 * Converts EntitiesV2.Currency to Entities.Currency by copying id, ISO code, deleted flag and
 * exchange rate into a new object. Any other fields keep their defaults.
 */
namespace ZenvaLix
{
    public static class TypeConverter
    {
        public static Entities.Currency ToCurrency(EntitiesV2.Currency currency)
        {
            var existingCurrency = new Entities.Currency()
            {
                CurrencyId = currency.CurrencyId,
                ISOCode = currency.ISOCode,
                Deleted = currency.Deleted,
                ExchangeRate = currency.ExchangeRate
            };

            return existingCurrency;
        }
    }
}
