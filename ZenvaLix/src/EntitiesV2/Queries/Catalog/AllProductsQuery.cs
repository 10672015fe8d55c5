/*
 * Loads all products with most of their object graph in one batched round trip. Nine queries are
 * registered as futures; the first is returned, and enumerating it makes NHibernate run all
 * pending futures together. Each other query fetch-joins one branch onto the same Product
 * instances in the session: definition fields and data types, definition relations, descriptions,
 * categories, prices, properties or product relations. Those collections are therefore already
 * loaded when read.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class AllProductsQuery : ICannedQuery<Product>
	{
		public IEnumerable<Product> Execute(ISession session)
		{
			var cacheable = true;
			var cacheRegion = Constants.Cache.Regions.CatalogFoundation;
			// The returned future is not materialized here, so the caller must enumerate it while
			// the session is still open.
			var products = session.CreateQuery(@"
				select p from Product p")
				.SetTimeout(6000)
				.SetCacheable(cacheable)
				.SetCacheRegion(cacheRegion)
				.Future<Product>();

			// Each collection is fetched in its own query, which keeps each result set to one
			// collection's rows. A single query joining them all would multiply rows across
			// collections.
			session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductDefinition definition
				inner join fetch definition.ProductDefinitionFields field
				inner join fetch field.DataType dataType
				left outer join fetch dataType.DataTypeEnums")
				.SetTimeout(6000)
				.SetCacheable(cacheable)
				.SetCacheRegion(cacheRegion)
				.Future<Product>();

			session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductDefinition definition
				left outer join fetch definition.ProductDefinitionRelations relation")
				.SetTimeout(6000)
				.SetCacheable(cacheable)
				.SetCacheRegion(cacheRegion)
				.Future<Product>();

			session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductDescriptions description")
				.SetTimeout(6000)
				.SetCacheable(cacheable)
				.SetCacheRegion(cacheRegion)
				.Future<Product>();

			session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.CategoryProductRelations r
				inner join fetch r.Category")
				.SetTimeout(6000)
				.SetCacheable(cacheable)
				.SetCacheRegion(cacheRegion)
				.Future<Product>();

			// Selects descriptions rather than products, so it can load each description's
			// properties and their field data types one level deeper.
			session.CreateQuery(@"
				select d from Product p
				inner join p.ProductDescriptions d
				left outer join fetch d.ProductDescriptionProperties dp
				left outer join fetch dp.ProductDefinitionField pdf
				left outer join fetch pdf.DataType dt
				left outer join fetch dt.DataTypeEnums")
				.SetTimeout(6000)
				.SetCacheable(cacheable)
				.SetCacheRegion(cacheRegion)
				.Future<ProductDescription>();

			//Product prices
			session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductPrices productPrices
                left outer join fetch productPrices.Price price")
				.SetTimeout(6000)
				.SetCacheable(cacheable)
				.SetCacheRegion(cacheRegion)
				.Future<Product>();

			session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductProperties pp
				left outer join fetch pp.ProductDefinitionField pdf
				left outer join fetch pdf.DataType dt
				left outer join fetch dt.DataTypeEnums")
				.SetTimeout(6000)
				.SetCacheable(cacheable)
				.SetCacheRegion(cacheRegion)
				.Future<Product>();

			session.CreateQuery(@"select p from Product p
				left outer join fetch p.ProductRelations pr")
				.SetTimeout(6000)
				.SetCacheable(cacheable)
				.SetCacheRegion(cacheRegion)
				.Future<Product>();

			return products;
		}
	}
}
