/*
 * Derives each order line's VAT rate by dividing its VAT by the unit price net of the unit
 * discount, rounded to four decimals.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Pipelines.Basket

{
    /// <summary>
    /// Calculates the tax rate of each order line from its VAT and discounted price.
    /// </summary>
    public class CalculateOrderLineTaxRateTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            foreach (OrderLine orderLine in subject.OrderLines)
            {
                // Lines with zero VAT keep whatever rate they already had.
                if (orderLine.VAT != 0)
                {
                    decimal? priceWithoutDiscount = (orderLine.Price - orderLine.UnitDiscount);
                    // Example: price 100, unit discount 20 and VAT 16 give 16 / 80 = 0.2; a net
                    // price of zero or less gives rate 0 instead of dividing.
                    decimal? vatRate = priceWithoutDiscount > 0 ? (orderLine.VAT / priceWithoutDiscount) : 0;
                    orderLine.VATRate = decimal.Round(vatRate.Value, 4);  
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
