/*
 * Resolves the product named in a lookup request and stores it on the response. Sku and VariantSku
 * are first matched as SKU strings; if that finds nothing, they are parsed as numeric ids as a
 * fallback. An empty VariantSku asks for a top-level product, and any other value asks for a
 * variant under it. When neither lookup finds a product, an ArgumentException is thrown instead of
 * a failure result.
 */
namespace ZenvaLix.Pipelines.Catalog.GetProduct
{
    using System;
    using System.Linq;

    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Pipelines.GetProduct;

    public class GetProductTask : IPipelineTask<IPipelineArgs<GetProductRequest, GetProductResponse>>
    {
        private readonly IRepository<Product> _productRepository;

        public GetProductTask(IRepository<Product> productRepository)
        {
            _productRepository = productRepository;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<GetProductRequest, GetProductResponse> subject)
        {
            ProductIdentifier productIdentifier = subject.Request.ProductIdentifier;
            int productId;
            // TryParse leaves productId at 0 when Sku is not a number, so the id fallback then
            // searches for id 0.
            int.TryParse(productIdentifier.Sku, out productId);

            int variantId;
            int.TryParse(productIdentifier.VariantSku, out variantId);


            Product product;
            if (string.IsNullOrEmpty(productIdentifier.VariantSku))
            {
                product = _productRepository.SingleOrDefault(x => x.Sku.Equals(productIdentifier.Sku) && x.VariantSku == null)
                    ?? _productRepository.SingleOrDefault(x => x.ProductId == productId && x.ParentProduct == null);

                if (product == null)
                    throw new ArgumentException(string.Format(Resources.ErrorMessages.ProductDoesNotExist, productIdentifier.Sku));
            }
            else
            {
                // For example, with Sku "12" and VariantSku "7" and no SKU match, the fallback
                // looks for id 7 whose parent has id 12.
                product = _productRepository.SingleOrDefault(x => x.Sku.Equals(productIdentifier.Sku) && x.VariantSku.Equals(productIdentifier.VariantSku))
                    ?? _productRepository.SingleOrDefault(x => x.ProductId == variantId && x.ParentProduct.ProductId == productId);

                if (product == null)
                    throw new ArgumentException(string.Format(Resources.ErrorMessages.VariantDoesNotExist, productIdentifier.Sku, productIdentifier.VariantSku));
            }

            subject.Response.Product = product;
            return PipelineExecutionResult.Success;
        }
    }
}
