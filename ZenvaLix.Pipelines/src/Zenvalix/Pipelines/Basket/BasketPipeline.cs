/*
 * Pipeline over purchase orders, built from the task array passed to the base class.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Pipelines.Basket
{
    public class BasketPipeline : Pipeline<PurchaseOrder>
    {
        public BasketPipeline(IPipelineTask<PurchaseOrder>[] tasks) : base(tasks)
        {
        }
    }
}
