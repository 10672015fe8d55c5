using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.GetBasket
{
    public class GetBasketRequest : PipelineRequest
    {
        public PriceGroup PriceGroup { get; set; }
        public ProductCatalogGroup ProductCatalogGroup { get; set; }

        /// <summary>
        /// Create asks for a new basket when none exists.
        /// </summary>
        public bool Create { get; set; }

        /// <summary>
        /// The basket to load; when empty, the basket of the visitor's cookie.
        /// </summary>
        public System.Guid BasketId { get; set; }
    }
}
