/*
 * Reduces stock for a placed order by handing every order line to the InventoryTask base helper
 * with its flag set to true, then reporting success.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.Common;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    public class DecrementInventoryOnHandTask : InventoryTask
    {
        public DecrementInventoryOnHandTask(IRepository<Product> productRepository)
            : base(productRepository)
        {
        }

        public override PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Modify the inventory
            ModifyInventoryForAllOrderLines(purchaseOrder, true);
            
            return PipelineExecutionResult.Success;
        }       
    }
}
