/*
 * Writes a ProductItem into a stored Product. Other items pass through unchanged. Otherwise it
 * finds the product by Guid or creates one, copies the name and SKUs, links the definition and
 * categories, and saves.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Extractors
{
    public class ProductExtractor : IExtractor
    {
        public Item Extract(Item item)
        {
            var productItem = item as ProductItem;
            if (productItem != null)
            {
                this.ExtractToProduct(productItem);
            }

            return item;
        }

        protected virtual void ExtractToProduct(ProductItem item)
        {
            var entity = Product.FirstOrDefault(x => x.Guid == item.Guid) ?? new Product()
            {
                Guid = item.Guid,
                
            };

            this.UpdateProductFromItem(entity, item);

            entity.Save();
        }

        protected virtual void UpdateProductFromItem(Product product, ProductItem productItem)
        {
            product.Guid = productItem.Guid;
            product.Name = productItem.ProductName;
            product.Sku = productItem.Sku;
            product.VariantSku = productItem.VariantSku;

            // An unmatched ProductDefinitionId sets ProductDefinition to null without raising an
            // error.
            var definition = ProductDefinition.FirstOrDefault(x => x.Guid == productItem.ProductDefinitionId);
            product.ProductDefinition = definition;
            
            // categories
            foreach (var categoryId in productItem.CategoryIds)
            {
                // A category Guid with no match is skipped. Categories are only added here, never
                // removed, and 0 is passed as AddCategory's second argument.
                var category = Category.FirstOrDefault(x => x.Guid == categoryId);
                if (category != null)
                {
                    product.AddCategory(category, 0);
                }
            }
        }
    }
}
