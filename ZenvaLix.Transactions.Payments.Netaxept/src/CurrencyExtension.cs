/*
 * Extends Guard with a check that lets a billing currency through only when its ISO code is one of
 * five listed codes, and throws otherwise.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Transactions.Payments.Netaxept
{
    public static class CurrencyExtension
    {
        public static void UnsupportedCurrencyInNetaxept(this Guard g, Currency billingCurrency)
        {
            // The match is exact and case-sensitive, so "usd" throws.
            switch (billingCurrency.ISOCode)
            {
                case "USD":
                case "NOK":
                case "EUR":
                case "DKK":
                case "SEK":
                    break;
                default:
                    throw new InvalidOperationException($"Netaxept doesn't support {billingCurrency.ISOCode} as currency. To use Netaxept please change billing currency of order to EUR or USD.");
            }
        }
    }
}
