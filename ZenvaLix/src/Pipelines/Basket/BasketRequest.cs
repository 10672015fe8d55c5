using System;
using System.Globalization;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Basket
{
    /// <summary>
    /// The basket to recalculate, with the culture and the price group to calculate it in.
    /// </summary>
    public class BasketRequest : PipelineRequest
    {
        public PurchaseOrder PurchaseOrder { get; set; }

        public CultureInfo Culture { get; set; }

        public Guid PriceGroupGuid { get; set; }
    }
}
