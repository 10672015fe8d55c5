/*
 * Packs a product found by Guid into an item that holds its SKUs, its name, its product definition
 * Guid, an optional parent product Guid and its category Guids. It also adds dependencies on the
 * definition and on the parent. Failures in both lookup and mapping end in null from MapToItem.
 */
using System;
using System.Linq;
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Mappers
{
    public class ProductMapper : IMapper
    {
        public Item MapToItem(ItemIdentifier itemIdentifier)
        {
            try
            {
                var id = Guid.Parse(itemIdentifier.Id);
                // No built-in filter applies to products, so any product with this Guid is mapped.
                Product product = Product.FirstOrDefault(x => x.Guid == id);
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
            // ProductDefinitionId is read through the ProductDefinition navigation, and
            // ProductName and Name both take the product's Name.
            var result = new ProductItem
            {
                Guid = product.Guid,
                Sku = product.Sku,
                VariantSku = product.VariantSku,
                ProductName = product.Name,
                Name = product.Name,
                ProductDefinitionId = product.ProductDefinition.Guid
            };
            // ParentProductId is set only for products that have a parent; otherwise it stays
            // unassigned.
            if (product.ParentProduct != null)
            {
                result.ParentProductId = product.ParentProduct.Guid;
            }
            // Category Guids are always assigned, as an empty list when GetCategories returns
            // none.
            result.CategoryIds = product.GetCategories().Select(x => x.Guid).ToList();
            AddDependencies(result, product);
            return result;
        }

        private void AddDependencies(ProductItem result, Product product)
        {
            // The product definition dependency is added for every product. A parent product
            // dependency follows only when a parent exists.
            result.Dependencies.Add(new Dependency("zenvaLix_ProductDefinition: " + product.ProductDefinition.Guid, product.ProductDefinition.Guid.ToString(), ItemProviderIds.ItemProviderProductDefinitionId) { ForceHashCheck = true });
            if (product.ParentProduct != null)
            {
                result.Dependencies.Add(new Dependency("zenvaLix_Product: " + product.ParentProduct.Guid, product.ParentProduct.Guid.ToString(), ItemProviderIds.ItemProviderProductId) { ForceHashCheck = true });
            }
        }
    }
}
