/*
 * Rounds the order total up to a whole number when the billing currency uses no decimal digits.
 * That is judged by the first specific culture whose region uses the currency code.
 */
using System;
using System.Globalization;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class RoundUpOrderTotalForCurrenciesWithNoDecimalDigitsTask : IPipelineTask<PurchaseOrder>
    {
        /// <summary>
        /// Executes the specified purchase order.
        /// </summary>
        /// <param name="subject">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            string billingCurrencyIsoCode = subject.BillingCurrency.ISOCode.ToLower();
            var cultureInfo = FindCultureInfoForCurrency(billingCurrencyIsoCode);

            // A null order total, or a currency that no culture matches, leaves the total
            // unchanged.
            if (subject.OrderTotal.HasValue && CurrencyDoesNotHaveCents(cultureInfo))
            {
                // Ceiling always rounds up, so 99.20 becomes 100.
                subject.OrderTotal = Math.Ceiling(subject.OrderTotal.Value);
            }

            return PipelineExecutionResult.Success;
        }

        private bool CurrencyDoesNotHaveCents(CultureInfo cultureInfo)
        {
            return cultureInfo != null && cultureInfo.NumberFormat.CurrencyDecimalDigits == 0;
        }
        private CultureInfo FindCultureInfoForCurrency(string currencyIsoCode)
        {
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            foreach (CultureInfo cultureInfo in cultures)
            {
                // Both codes are lower-cased, so the match ignores case. The first matching
                // culture wins.
                if (new RegionInfo(cultureInfo.ToString()).ISOCurrencySymbol.ToLower() == currencyIsoCode)
                {
                    return cultureInfo;
                }
            }
            return null;
        }
    }
}
