/*
 * Returns every Category that belongs to one ProductCatalog. It registers three future HQL queries
 * that NHibernate sends in one batch when the first is enumerated: the plain category list, then
 * the same categories with CategoryProperties fetched, then with CategoryDescriptions fetched.
 * Only the first result is returned. The other two run for their side effect, which is to fill
 * those collections on the category instances the session already holds. All three use the query
 * cache in the CatalogFoundation region.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class AllCategoriesForCatalogQuery : ICannedQuery<Category>
	{
		private readonly ProductCatalog _productCatalog;

		public AllCategoriesForCatalogQuery(ProductCatalog productCatalog)
		{
			_productCatalog = productCatalog;
		}

		public IEnumerable<Category> Execute(ISession session)
		{
			string cacheRegion = Constants.Cache.Regions.CatalogFoundation;
			var categoriesWithCatalog = session.CreateQuery("select c from Category c where c.ProductCatalog = :catalog")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.SetParameter<ProductCatalog>("catalog", _productCatalog)
				.Future<Category>();

			session
				.CreateQuery("select c from Category c left outer join fetch c.CategoryProperties where c.ProductCatalog = :catalog")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.SetParameter<ProductCatalog>("catalog", _productCatalog)
				.Future<Category>();

			session
				.CreateQuery("select c from Category c left outer join fetch c.CategoryDescriptions where c.ProductCatalog = :catalog")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.SetParameter<ProductCatalog>("catalog", _productCatalog)
				.Future<Category>();
			
			// ToList enumerates the first future, which sends all three queued queries together;
			// any future registered after this line would not join the batch.
			return categoriesWithCatalog.ToList();
		}
	}
}
