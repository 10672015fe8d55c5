/*
 * Sets the order's VAT. Without an order-level discount, it sums each line's per-unit VAT times
 * quantity and rounds the result to four places. With a discount, it applies the first line's VAT
 * rate to the already discounted SubTotal, which holds only when every line shares one rate. For
 * that reason, differentiated tax combined with an order discount throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateOrderVatTotalTask : IPipelineTask<PurchaseOrder>
    {

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // A null Discount compares as not greater than 0, so it takes the summing path.
            if (purchaseOrder.UsesDifferentiatedTax() && purchaseOrder.Discount > 0)
            {
                throw new InvalidOperationException("Purchase order VAT cannot be accurately calculated when using different VAT rate per item combined with order level discounts. Make sure that any Awards apply to all order lines when differentiated VAT is being used by using extension method PurchaseOrder.UsesDifferentiatedVat() in your Award's Apply method.");
            }
            
            if(purchaseOrder.Discount > 0)
            {
                if(purchaseOrder.SubTotal != null && purchaseOrder.OrderLines.FirstOrDefault() != null)
                {
                    // Example: a SubTotal of 80 at a rate of 0.25 gives a VAT of 20, which is not
                    // rounded here; VAT stays unchanged when SubTotal is null or there are no
                    // lines.
                    purchaseOrder.VAT = purchaseOrder.SubTotal*purchaseOrder.OrderLines.First().VATRate;
                }

                return PipelineExecutionResult.Success;
            }
            purchaseOrder.VAT = 0;
            purchaseOrder.OrderLines.ForEach(x =>  purchaseOrder.VAT += x.VAT*x.Quantity);
            purchaseOrder.VAT = Math.Round(purchaseOrder.VAT.GetValueOrDefault(0), 4);
            return PipelineExecutionResult.Success;
        }

    }
}
