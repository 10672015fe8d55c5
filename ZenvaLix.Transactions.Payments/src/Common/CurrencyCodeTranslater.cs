/*
 * Translates three-letter currency codes to ISO 4217 numeric codes and back, using one fixed table
 * of thirteen currencies built in the constructor. Both directions throw NotSupportedException for
 * anything outside that table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Transactions.Payments.Common
{
    public class CurrencyCodeTranslater
    {
        private Dictionary<String, int> Currencies { get; set; }

        public CurrencyCodeTranslater()
        {
            Currencies = new Dictionary<string, int>()
                            {
                                {"DKK", 208},
                                {"EUR", 978},
                                {"USD", 840},
                                {"GBP", 826},
                                {"SEK", 752},
                                {"AUD", 36},
                                {"CAD", 124},
                                {"ISK", 352},
                                {"JPY", 392},
                                {"NZD", 554},
                                {"NOK", 578},
                                {"CHF", 756},
                                {"TRY", 949}
                            };
         }
        
        public int FromIsoCode(String isoCode)
        {
            // The input is upper-cased first, so "eur" gives 978. A null code throws
            // NullReferenceException from ToUpper before the lookup runs.
            if (!Currencies.TryGetValue(isoCode.ToUpper(), out var isoNumber))
            {
                throw new NotSupportedException(string.Format("ISO code '{0}' is not supported.", isoCode.ToUpper()));
            }

            return isoNumber;
        }

        public string ToIsoCode(int number)
        {
            // Scans every entry for the number, and each number appears once. No match, e.g. 999,
            // yields a default pair whose Key is null, which triggers the exception below.
            var result = Currencies.SingleOrDefault(a => a.Value == number).Key;
            
            if (result == null) 
                throw new NotSupportedException(string.Format("Iso number [{0}] is not supported.", number));

            return result;
        }
    }
}
