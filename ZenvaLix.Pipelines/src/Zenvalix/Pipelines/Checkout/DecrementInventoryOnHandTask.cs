/*
 * Checkout pipeline step that lowers on-hand inventory for every line of the purchase order
 * through the InventoryTask base.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.Checkout;
using ZenvaLix.Pipelines.Common;

namespace ZenvaLix.Pipelines.Checkout
{
    public class DecrementInventoryOnHandTask : InventoryTask
    {
        public DecrementInventoryOnHandTask(IRepository<Product> productRepository)
            : base(productRepository)
        {
        }

        public override PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Passing true selects the decrementing direction of the shared inventory update.
            ModifyInventoryForAllOrderLines( purchaseOrder, true);
            // Success is returned without checking anything the base call did.
            return PipelineExecutionResult.Success;
        }
    }
}
