/*
 * Resolves a product or variant from the request's ProductIdentifier and stores it on the
 * response. When no variant Guid is given, it first looks for a row with the product Guid and no
 * VariantSku. It then falls back to a row with that Guid and no ParentProduct. When a variant Guid
 * is given, it needs a row with that Guid whose parent carries the product Guid. A lookup that
 * finds nothing throws ArgumentException with a formatted ErrorMessages text instead of returning
 * a failure result.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.GetProduct;
using ZenvaLix.Pipelines.Resources;

namespace ZenvaLix.Pipelines.Catalog.GetProduct
{
    public class GetProductTask : IPipelineTask<IPipelineArgs<GetProductRequest, GetProductResponse>>
    {
        private readonly IRepository<Product> _productRepository;

        public GetProductTask(IRepository<Product> productRepository)
        {
            _productRepository = productRepository;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<GetProductRequest, GetProductResponse> subject)
        {
            var productIdentifier = subject.Request.ProductIdentifier;

            Product product;

            // Null and Guid.Empty both mean no variant was asked for. For example, Variant =
            // Guid.Empty with Product = P takes this branch and looks for P itself.
            if (productIdentifier.Variant == null || productIdentifier.Variant == System.Guid.Empty)
            {
                // The first attempt matches the product Guid only among rows without a VariantSku.
                product = _productRepository.SingleOrDefault(x => x.Guid.Equals(productIdentifier.Product) && x.VariantSku == null);

                if (product == null)
                {
                    // The fallback accepts any row with the product Guid that has no parent
                    // product.
                    product = _productRepository.SingleOrDefault(x => x.Guid.Equals(productIdentifier.Product) &&
                    x.ParentProduct == null);
                }

                if (product == null)
                {
                    throw new System.ArgumentException(
                        string.Format(ErrorMessages.ProductDoesNotExist, productIdentifier.Product));
                }
            }
            else
            {
                // Both Guids must match, so a real variant asked for under a different product
                // Guid is not found and throws.
                product = _productRepository.SingleOrDefault(
                    x => x.Guid == productIdentifier.Variant && x.ParentProduct.Guid == productIdentifier.Product);

                if (product == null)
                {
                    throw new System.ArgumentException(
                        string.Format(ErrorMessages.VariantDoesNotExist, productIdentifier.Product, productIdentifier.Variant));
                }
            }

            // The response is set only on success, because every miss has already thrown.
            subject.Response.Product = product;

            return PipelineExecutionResult.Success;
        }
    }
}
