/*
 * Caps each line's Discount at its Total, and sets it to zero when Total is null. Example: a Total
 * of 4 and a Discount of 6 leave a Discount of 4.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class EnsureOrderLinesDiscountNotExceedTheOrderLinesTotalTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            foreach(OrderLine orderLine in subject.OrderLines)
            {
                if (!orderLine.Total.HasValue || orderLine.Total < orderLine.Discount)
                {
                    orderLine.Discount = orderLine.Total.HasValue ? orderLine.Total.Value : 0;
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
