/*
 * A purchase-order pipeline built from whatever task array is injected.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Checkout
{
    public class CheckoutPipeline : Pipeline<PurchaseOrder>
    {
        public CheckoutPipeline(IPipelineTask<PurchaseOrder>[] tasks) : base(tasks) {}
    }
}
