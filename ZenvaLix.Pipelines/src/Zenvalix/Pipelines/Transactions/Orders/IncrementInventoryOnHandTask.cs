/*
 * Inventory task that adds each order line's quantity back to its product's on-hand count; e.g. a
 * line of 2 raises a stock of 5 to 7.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.Common;

namespace ZenvaLix.Pipelines.Transactions.Orders
{
    public class IncrementInventoryOnHandTask : InventoryTask
    {
        public IncrementInventoryOnHandTask(IRepository<Product> productRepository) : base(productRepository)
        {
        }

        public override PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            ModifyInventoryForAllOrderLines(purchaseOrder, false);

            return PipelineExecutionResult.Success;
        }
    }
}
