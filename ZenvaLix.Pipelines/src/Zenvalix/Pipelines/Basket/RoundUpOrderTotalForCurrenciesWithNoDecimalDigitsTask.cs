/*
 * Rounds a purchase order's total up to a whole number when its billing currency has zero currency
 * decimal digits. The digit count comes from the first specific culture whose region uses that
 * currency, found by comparing the lower-cased ISO code with each culture's RegionInfo currency
 * symbol. If no culture matches, or OrderTotal is null, the total is left as it was.
 */
using System.Globalization;
using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Basket
{
    /// <summary>
    /// Task ensures that Currencies that do not have decimal digits, 
    /// are still rounded up to the nearest decimal point. 
    /// </summary>
    public class RoundUpOrderTotalForCurrenciesWithNoDecimalDigitsTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            var currencyIsoCode = subject.BillingCurrency.ISOCode.ToLower();
            var cultureInfo = FindCultureInfoForCurrency(currencyIsoCode);

            if (subject.OrderTotal.HasValue && CurrencyDoesNotHaveCents(cultureInfo))
            {
                // For example, a total of 1234.2 becomes 1235.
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
            foreach (var cultureInfo in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                var region = new RegionInfo(cultureInfo.LCID);

                if (region.ISOCurrencySymbol.ToLower() == currencyIsoCode)
                {
                    return cultureInfo;
                }
            }

            // No matching culture means CurrencyDoesNotHaveCents returns false, so no rounding
            // happens.
            return null;
        }
    }
}
