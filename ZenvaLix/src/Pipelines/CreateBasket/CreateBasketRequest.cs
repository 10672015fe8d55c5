/*
 * Inputs for creating a basket: currency, catalog group and culture code, plus the Properties bag
 * inherited from PipelineRequest.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.CreateBasket
{
    public class CreateBasketRequest : PipelineRequest
    {
        public Currency Currency { get; set; }
        public ProductCatalogGroup ProductCatalogGroup { get; set; }
        public string CultureCode { get; set; }
    }
}
