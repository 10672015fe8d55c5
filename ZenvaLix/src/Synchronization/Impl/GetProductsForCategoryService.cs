/*
 * Looks up a category by Guid in the category repository, then asks the product repository for the
 * products matched by a ProductsInCategoryQuery built from that category.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;

namespace ZenvaLix.Synchronization.Impl
{
	public class GetProductsForCategoryService : IGetProductsForCategory
	{
		private readonly IRepository<Category> _categoryRepository;
		private readonly IRepository<Product> _productRepository;

		public GetProductsForCategoryService(IRepository<Category> categoryRepository, IRepository<Product> productRepository)
		{
			_categoryRepository = categoryRepository;
			_productRepository = productRepository;
		}

		public System.Collections.Generic.IEnumerable<Product> GetProductsForCategory(System.Guid categoryGuid)
		{
			// When no category has this Guid, SingleOrDefault yields null and that null is passed
			// to the query as is.
			var category = _categoryRepository.SingleOrDefault(x => x.Guid == categoryGuid);
			return _productRepository.Select(new ProductsInCategoryQuery(category));
		}
	}
}
