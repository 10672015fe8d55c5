using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.GetOrder
{
    /// <summary>
    /// PurchaseOrder is filled in by the pipeline.
    /// </summary>
    public class GetOrderResponse
    {
        public PurchaseOrder PurchaseOrder { get; set; }
    }
}
