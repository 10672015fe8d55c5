using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.CreateShipment
{
    /// <summary>
    /// Shipment is filled in by the pipeline.
    /// </summary>
    public class CreateShipmentResult
    {
        public Shipment Shipment { get; set; }
    }
}
