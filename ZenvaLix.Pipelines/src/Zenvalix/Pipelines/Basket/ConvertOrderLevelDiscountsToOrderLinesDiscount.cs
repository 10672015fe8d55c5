/*
 * Copies each order-level discount onto every order line of the purchase order, then reports
 * success.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Runtime;

namespace ZenvaLix.Pipelines.Basket
{
    public class ConvertOrderLevelDiscountsToOrderLinesDiscount: IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // A discount counts as order-level when its OrderLines is null or empty; with two such
            // discounts and three lines, AddDiscount runs six times.
            var discounts = subject.Discounts.Where(x => x.OrderLines == null || !x.OrderLines.Any());

            foreach (var discount in discounts)
            {
                foreach (var orderLine in subject.OrderLines)
                {
                    orderLine.AddDiscount(discount);
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
