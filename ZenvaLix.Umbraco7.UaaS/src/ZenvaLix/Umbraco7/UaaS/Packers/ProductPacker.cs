/*
 * Packs a product, found by the Guid in a Courier item identifier, into a ProductItem that refers
 * to its product definition, parent product and categories by Guid. PackAsItem returns null for an
 * unknown id or on any exception. AddDependencies then asks the injected factory for dependencies
 * on the product definition and, when one is set, the parent product.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using System;
using System.Linq;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Packers
{
    public class ProductPacker : IPacker
    {
        private readonly IDependencyFactory _dependencyFactory;
        private readonly IRepository<Product> _productRepository;

        public ProductPacker(IDependencyFactory dependencyFactory, IRepository<Product> productRepository)
        {
            _dependencyFactory = dependencyFactory;
            _productRepository = productRepository;
        }

        public Item PackAsItem(ItemIdentifier itemIdentifier)
        {
            try
            {
                var id = Guid.Parse(itemIdentifier.Id);
                var product = _productRepository.Select().FirstOrDefault(x => x.Guid == id);

                if (product == null)
                {
                    return null;
                }

                return MapProductToItem(product);
            }
            catch
            {
                return null;
            }
        }

        private ProductItem MapProductToItem(Product product)
        {
            // Name and ProductName are both filled from product.Name. ProductDefinition is
            // dereferenced without a null check, so a product without one throws here and
            // PackAsItem returns null.
            var result = new ProductItem
            {
                Guid = product.Guid,
                Sku = product.Sku,
                VariantSku = product.VariantSku,
                ProductName = product.Name,
                Name = product.Name,
                ProductDefinitionId = product.ProductDefinition.Guid,
            };

            if(product.ParentProduct != null) result.ParentProductId = product.ParentProduct.Guid;

            // Categories are carried only as Guids and are not added as dependencies.
            result.CategoryIds = product.GetCategories().Select(x => x.Guid).ToList();
            
            AddDependencies(result, product);

            return result;
        }

        private void AddDependencies(ProductItem result, Product product)
        {
            // The product definition dependency is always added first; the parent product follows
            // only when present.
            result.Dependencies.Add(_dependencyFactory.From(product.ProductDefinition));

            if (product.ParentProduct != null)
            {
                result.Dependencies.Add(_dependencyFactory.From(product.ParentProduct));
            }
        }
    }
}
