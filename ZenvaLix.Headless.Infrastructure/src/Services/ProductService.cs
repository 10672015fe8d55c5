/*
 * Answers whether a product with the given SKU and variant SKU exists by delegating to the product
 * repository, with no authentication or claim checks.
 */
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class ProductService : IProductService
    {
        private readonly IProductRepository _productRepository;

        public ProductService(IProductRepository productRepository)
        {
            _productRepository = productRepository;
        }

        public bool Exists(string sku, string variantSku, CancellationToken cancellationToken)
        {
            return _productRepository.Exists(sku, variantSku, cancellationToken);
        }
    }
}
