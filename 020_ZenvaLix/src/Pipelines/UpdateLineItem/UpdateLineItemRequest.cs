namespace ZenvaLix.Pipelines.UpdateLineItem
{
    public class UpdateLineItemRequest : PipelineRequest
    {
        public EntitiesV2.OrderLine OrderLine { get; set; }

        /// <summary>
        /// Quantity for the order line.
        /// </summary>
        public int Quantity { get; set; }
    }
}
