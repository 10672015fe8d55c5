using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.RemoveShipment
{
    /// <summary>
    /// PurchaseOrder is filled in by the pipeline.
    /// </summary>
    public class RemoveShipmentResult
    {
        public PurchaseOrder PurchaseOrder { get; set; }
    }
}
