/*
 * Request naming the product to load through a ProductIdentifier, which the constructor takes and
 * stores.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.GetProduct
{
    public class GetProductRequest : PipelineRequest
    {
        public ProductIdentifier ProductIdentifier { get; set; }

        public GetProductRequest(ProductIdentifier productIdentifier)
        {
            ProductIdentifier = productIdentifier;
        }
    }
}
