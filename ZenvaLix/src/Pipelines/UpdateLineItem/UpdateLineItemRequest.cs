namespace ZenvaLix.Pipelines.UpdateLineItem
{
    public class UpdateLineItemRequest : PipelineRequest
    {
        public EntitiesV2.OrderLine OrderLine { get; set; }

        /// <summary>
        /// Quantity for the order line.
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Custom unit price and VAT rate for the line; null leaves the line's own value.
        /// </summary>
        public decimal? Price { get; set; }
        public decimal? VatRate { get; set; }

        /// <summary>
        /// False when the order line's basket is not the visitor's own, as in the Headless API.
        /// </summary>
        public bool AssertHasBasket { get; set; } = true;
        public System.Guid PriceGroupGuid { get; set; }
    }
}
