/*
 * Purchase order pipeline whose constructor only passes its task array to the Pipeline base.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.OrderProcessing
{
    public class OrderProcessingPipeline : Pipeline<PurchaseOrder>
    {
        public OrderProcessingPipeline(IPipelineTask<PurchaseOrder>[] tasks) : base(tasks)
        {
        }
    }
}
