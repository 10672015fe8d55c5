using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Transactions.Payments.Common
{
    public class CurrencyCodeTranslater
    {
        private Dictionary<string, int> Currencies { get; set; }

        public CurrencyCodeTranslater()
        {
            Currencies = new Dictionary<string, int>
                {
                    {"DKK", 208}, // Dansk Krone
                    {"EUR", 978}, // Euro
                    {"USD", 840}, // Amerikansk dollar
                    {"GBP", 826}, // Britiske pund
                    {"SEK", 752}, // Svenske Kroner
                    {"AUD", 36}, // Australske dollars
                    {"CAD", 124}, // Canadiske dollars
                    {"ISK", 352}, // Islandske kroner
                    {"JPY", 392}, // Japanske yen
                    {"NZD", 554}, // New Zealandske dollars
                    {"NOK", 578}, // Norske kroner
                    {"CHF", 756}, //Schweizer Franc
                    {"TRY", 949} // Turkish Lira
                };
        }

        /// <param name="isoCode">Use ISO 4217 codes available: DKK, EUR, USD, GBP, SEK, AUD, CAD, ISK, JPY, NZD, NOK, CHF, TRY.</param>
        public int FromIsoCode(string isoCode)
        {
            int val;
            if (!Currencies.TryGetValue(isoCode.ToUpper(), out val))
                throw new NotSupportedException(string.Format("ISO code '{0}' is not supported.", isoCode.ToUpper()));

            return val;
        }

        public string ToIsoCode(int number)
        {
            var val = Currencies.SingleOrDefault(a => a.Value == number).Key;
            if (val == null)
                throw new NotSupportedException(string.Format("Iso number [{0}] is not supported.", number));

            return val;
        }
    }
}
