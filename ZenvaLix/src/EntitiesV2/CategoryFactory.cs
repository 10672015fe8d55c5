/*
 * Builds a Category bound to the given catalog and name, setting no other properties.
 */
namespace ZenvaLix.EntitiesV2
{
	using ZenvaLix.Infrastructure;

	public class CategoryFactory
	{
		public Category NewWithDefaults(ProductCatalog catalog, string name)
		{
			var category = new Category
								{
									Name = name,
									ProductCatalog = catalog
								};

			return category;
		}
	}
}
