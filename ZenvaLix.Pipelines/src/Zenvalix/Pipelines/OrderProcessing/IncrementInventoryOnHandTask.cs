/*
 * Purchase order pipeline task that passes the order and a false flag to the inherited inventory
 * routine for all order lines, then always reports success.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.Common;

namespace ZenvaLix.Pipelines.OrderProcessing
{
    public class IncrementInventoryOnHandTask : InventoryTask
    {
        public IncrementInventoryOnHandTask(IRepository<Product> productRepository)
            : base(productRepository)
        {
        }

        public override PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            this.ModifyInventoryForAllOrderLines(purchaseOrder, false);
            return PipelineExecutionResult.Success;
        }
    }
}
