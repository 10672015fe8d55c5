/*
 * Pipeline task that saves the purchase order through its own Save method and reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Common
{
    public class SavePurchaseOrderTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            purchaseOrder.Save();
            return PipelineExecutionResult.Success;
        }
    }
}
