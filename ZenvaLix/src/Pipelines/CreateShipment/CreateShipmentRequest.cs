using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.CreateShipment
{
    /// <summary>
    /// A shipment by ShippingMethod to ShippingAddress on PurchaseOrder. With OverwriteExisting,
    /// the order's shipment to the same address is reused.
    /// </summary>
    public class CreateShipmentRequest : PipelineRequest
    {
        public PurchaseOrder PurchaseOrder { get; set; }
        public ShippingMethod ShippingMethod { get; set; }
        public OrderAddress ShippingAddress { get; set; }
        public bool OverwriteExisting { get; set; }
        public Guid PriceGroupGuid { get; set; }
    }
}
