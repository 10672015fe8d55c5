/*
 * Writes a Courier ProductItem into the ZenvaLix Product entity and then saves it. It creates the
 * product when none has the item's Guid, copies the name and SKUs, and resolves the product
 * definition by Guid. It also attaches each listed category that can be found.
 */
using System.Linq;
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;

namespace ZenvaLix.Umbraco7.UaaS.Extractors
{
	public class ProductExtractor : IExtractor
	{
		public Item Extract(Item item)
		{
			var productItem = item as ProductItem;
			if (productItem != null)
			{
				ExtractToProduct(productItem);
			}

			return item;
		}

		protected virtual void ExtractToProduct(ProductItem item)
		{
			var product = Product.FirstOrDefault(x => x.Guid == item.Guid) ?? new Product { Guid = item.Guid };
			UpdateProductFromItem(product, item);

			product.Save();
		}

		protected virtual void UpdateProductFromItem(Product product, ProductItem productItem)
		{
			product.Guid = productItem.Guid;
			product.Name = productItem.ProductName;
			product.Sku = productItem.Sku;
			product.VariantSku = productItem.VariantSku;
			
			// An unknown definition Guid sets ProductDefinition to null instead of failing.
			var productDefinition = ProductDefinition.FirstOrDefault(x => x.Guid == productItem.ProductDefinitionId);
			product.ProductDefinition = productDefinition;

			foreach (var guid in productItem.CategoryIds)
			{
				var id = guid;
				var category = Category.FirstOrDefault(x => x.Guid == id);

				if (category != null)
				{
					// Category Guids with no match are skipped. Each found category is added with
					// 0 as the second argument.
					product.AddCategory(category, 0);
				}
			}
		}
	}
}
