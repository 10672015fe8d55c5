/*
 * Specializes the generic pipeline for purchase orders and passes its task array straight to the
 * base constructor.
 */
namespace ZenvaLix.Pipelines.Generic
{
    public class PurchaseOrderPipeline : Pipeline<ZenvaLix.Entities.PurchaseOrder>
    {
        public PurchaseOrderPipeline(IPipelineTask<ZenvaLix.Entities.PurchaseOrder>[] tasks):base(tasks)
        {
            
        }
    }
}
