/*
 * Derives each line's VAT rate from its VAT amount and discounted unit price, and overwrites the
 * stored rate only when the two differ by more than the tolerance.
 */
using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateOrderLineTaxRateTask : IPipelineTask<PurchaseOrder>
    {
        /// <summary>
        /// Tolerance on the rate as a fraction, so 0.005 is half a percentage point.
        /// </summary>
        const decimal Threshhold = 0.005m;

   
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            foreach(OrderLine orderLine in subject.OrderLines)
            {
                decimal priceExcludingTax = orderLine.Price - (orderLine.UnitDiscount ?? 0);
                // A zero discounted price is skipped because decimal division by zero throws.
                // Example: price 80 and VAT 21 give 0.2625; a stored 0.25 differs by 0.0125, so it
                // is replaced.
                if (priceExcludingTax != 0)
                {
                    decimal calculatedVATRate = orderLine.VAT / priceExcludingTax;

                    calculatedVATRate = decimal.Round(calculatedVATRate, 4);

                    if( Math.Abs(orderLine.VATRate - calculatedVATRate) > Threshhold)
                    {
                        orderLine.VATRate = calculatedVATRate;
                    }
                }

            }

            return PipelineExecutionResult.Success;
        }
    }
}
