using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.RemoveShipment
{
    /// <summary>
    /// The shipment to take off PurchaseOrder.
    /// </summary>
    public class RemoveShipmentRequest : PipelineRequest
    {
        public PurchaseOrder PurchaseOrder { get; set; }
        public Shipment Shipment { get; set; }
    }
}
