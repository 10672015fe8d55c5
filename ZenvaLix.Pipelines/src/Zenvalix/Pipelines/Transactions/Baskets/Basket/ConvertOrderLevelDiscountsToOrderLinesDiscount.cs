using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    /// <summary>
    /// Adds order level discounts to all orderlines.
    /// Remember to remove the orderlines which are generated because of this calculation, or manually. In order to not get a infinit loop.
    /// Use the task <see cref="RemoveGeneratedOrderlines" /> to do that
    /// </summary>
    public class ConvertOrderLevelDiscountsToOrderLinesDiscount : IPipelineTask<PurchaseOrder>
    {
        /// <summary>
        /// Executes the specified purchase order.
        /// </summary>
        /// <param name="subject">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // A discount with no order lines counts as order level and is added to every line.
            // Generated lines must be removed before the next run.
            foreach (Discount discount in subject.Discounts.Where(x => x.OrderLines == null || !x.OrderLines.Any()))
            {
                foreach (OrderLine orderLine in subject.OrderLines)
                {
                    orderLine.AddDiscount(discount);
                }
            }
            return PipelineExecutionResult.Success;
        }
    }
}
