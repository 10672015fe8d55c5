/*
 * Packs a stored product into a ProductItem for Courier, looking it up through the injected
 * repository by the Guid in the item identifier. The mapping copies identity and names, turns
 * related entities into Guids, and adds the product definition and any parent product as
 * dependencies.
 */
using System;
using System.Linq;
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Providers;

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
                // Any failure is caught and returns null, the same result as a missing product.
                // This covers an id that is not a Guid as well as an error while loading or
                // mapping.
                var parsedGuid = Guid.Parse(itemIdentifier.Id);
                var product = _productRepository.Select().FirstOrDefault(x => x.Guid == parsedGuid);
                if(product == null)
                {
                    return null;
                }
                return MapProductToItem(product);
            } catch (Exception)
            {
                return null;
            }
        }

        private ProductItem MapProductToItem(Product product)
        {
            // Both Name on the base Item and ProductName receive the product's name.
            ProductItem result = new ProductItem
            {
                Guid = product.Guid,
                Sku = product.Sku,
                VariantSku = product.VariantSku,
                ProductName = product.Name,
                Name = product.Name,
                ProductDefinitionId = product.ProductDefinition.Guid
            };

            if(product.ParentProduct != null)
            {
                result.ParentProductId = product.ParentProduct.Guid;
            }

            result.CategoryIds = product.GetCategories().Select(x => x.Guid).ToList();

            AddDependencies(result, product);
            return result;
        }

        /// <summary>
        /// The parent product becomes a dependency only when one exists. Categories travel as ids
        /// but are not added as dependencies.
        /// </summary>
        private void AddDependencies(ProductItem result, Product product)
        {
            result.Dependencies.Add(_dependencyFactory.From(product.ProductDefinition));
            if (product.ParentProduct != null) { result.Dependencies.Add(_dependencyFactory.From(product.ParentProduct)); }
        }
    }
}
