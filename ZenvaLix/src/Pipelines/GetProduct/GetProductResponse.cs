/*
 * Result of the get-product pipeline, holding the loaded product.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.GetProduct
{
    public class GetProductResponse
    {
        public Product Product { get; set; }
    }
}
