/*
 * Removes from the purchase order every order line for which IsGenerated is true.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    class RemoveGeneratedOrderlines : IPipelineTask<PurchaseOrder>
    {
        /// <summary>
        /// Executes the specified purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // ToList copies the matches first, so removing lines does not alter the sequence being
            // enumerated.
            foreach (OrderLine orderLine in purchaseOrder.OrderLines.Where(x => x.IsGenerated()).ToList())
            {
                purchaseOrder.OrderLines.Remove(orderLine);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
