using System.Globalization;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix
{
    /// <summary>
    /// An amount in a currency, with the culture it is shown in.
    /// </summary>
    public class Money
    {
        public Money(decimal value, Currency currency) : this(value, CultureInfo.CurrentCulture, currency)
        {
        }

        /// <summary>
        /// The currency is looked up by its ISO code; an unknown code leaves Currency null.
        /// </summary>
        public Money(decimal value, string currencyIsoCode) : this(value, CultureInfo.CurrentCulture, currencyIsoCode)
        {
        }

        public Money(decimal value, CultureInfo culture, string currencyIsoCode)
            : this(value, culture, Currency.SingleOrDefault(x => x.ISOCode == currencyIsoCode))
        {
        }

        public Money(decimal value, CultureInfo culture, Currency currency)
        {
            Value = value;
            Culture = culture;
            Currency = currency;
        }

        public decimal Value { get; private set; }

        public Currency Currency { get; private set; }

        public CultureInfo Culture { get; private set; }

        /// <summary>
        /// The result keeps the currency and culture of the left amount.
        /// </summary>
        public static Money operator +(Money x, Money y)
        {
            return new Money(x.Value + y.Value, x.Culture, x.Currency);
        }

        public static Money operator -(Money x, Money y)
        {
            return new Money(x.Value - y.Value, x.Culture, x.Currency);
        }

        /// <summary>
        /// The amount in the culture's currency format, with the currency's ISO code as symbol
        /// (en-US: "EUR1,234.50").
        /// </summary>
        public override string ToString()
        {
            var format = (NumberFormatInfo)Culture.NumberFormat.Clone();
            if (Currency != null)
                format.CurrencySymbol = Currency.ISOCode;
            return Value.ToString("C", format);
        }
    }
}
