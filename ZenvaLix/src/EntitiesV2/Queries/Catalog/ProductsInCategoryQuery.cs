/*
 * Loads a category's products in their category sort order while filling the session with their
 * related data. Execute queues one ordered product query and a series of fetch queries over the
 * same category as NHibernate futures. The first enumeration of the returned sequence sends them
 * all in one batch, and each query's fetched collections land on the same session-tracked
 * entities, so navigation from the returned products finds data already loaded. Every query is
 * cacheable in the CatalogFoundation region, and the session must stay open until the result is
 * enumerated.
 */
namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	using System.Collections.Generic;
	using System.Linq;
	using NHibernate;
    using NHibernate.Linq;

	/// <summary>
	/// Will eager fetch definitions, descriptions, prices, properties and variants
	/// of the products in a category when executed.
	/// </summary>
	public class ProductsInCategoryQuery : ICannedQuery<Product>
	{
		/// <summary>
		/// Set only by the constructor and bound as the parameter of every query in Execute.
		/// </summary>
		private Category Category { get; set; }

		public ProductsInCategoryQuery(Category category)
			: base()
		{
			Category = category;
		}

		public IEnumerable<Product> Execute(ISession session)
		{
			const bool isCacheable = true;
			string cacheable = Constants.Cache.Regions.CatalogFoundation;
			var category = this.Category;

			// The only result returned. The inner fetch of ProductDefinition drops products
			// without a definition, and ordering by the relation's SortOrder gives the category
			// order.
			IEnumerable<Product> products = session
				.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductDefinition
				inner join p.CategoryProductRelations r
				where r.Category = :category
				order by r.SortOrder")
				.SetParameter("category", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			// Result discarded; it only fills ProductDescriptions on products already in the
			// session. The left outer join keeps products that have no descriptions.
			session
				.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductDescriptions description
				inner join p.CategoryProductRelations r
				where r.Category = :category0")
				.SetParameter("category0", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			session
				.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductDescriptions description
				inner join p.CategoryProductRelations r
				where r.Category = :category0")
				.SetParameter("category0", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			// Selects the descriptions themselves so their properties and each property's
			// definition field are fetched onto them.
			session
				.CreateQuery(@"
				select d from Product p
				inner join p.ProductDescriptions d
				left outer join fetch d.ProductDescriptionProperties dp
				left outer join fetch dp.ProductDefinitionField df
				inner join p.CategoryProductRelations r
				where r.Category = :category1")
				.SetParameter("category1", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<ProductDescription>();

			// Inner joins mean only products with at least one full price chain (price, group,
			// currency) get their prices filled here.
			session
				.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductPrices productPrices
                inner join fetch productPrices.Price price
				inner join fetch price.PriceGroup pg
				inner join fetch pg.Currency c
				inner join p.CategoryProductRelations r
				where r.Category = :category2")
				.SetParameter("category2", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			// Left outer joins fill ProductProperties, with each property's definition field, even
			// for products that have none.
			session
				.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductProperties pp
				left outer join fetch pp.ProductDefinitionField field
				inner join p.CategoryProductRelations r
				where r.Category = :category3")
				.SetParameter("category3", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			// Inner fetch, so only products that have variants get their Variants set filled here.
			session
				.CreateQuery(@"
				select p from Product p
				inner join fetch p.Variants
				inner join p.CategoryProductRelations r
				where r.Category = :category4")
				.SetParameter("category4", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			// Selects the variants, which are Products, so their own price chains are fetched;
			// left outer joins keep variants without prices.
			session
				.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductPrices productPrices
                left outer join fetch productPrices.Price price
				left outer join fetch price.PriceGroup pg
				left outer join fetch pg.Currency c
				inner join p.CategoryProductRelations r
				where r.Category = :category5")
				.SetParameter("category5", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			// Fills the variants' own ProductDescriptions.
			session
				.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductDescriptions d
				inner join p.CategoryProductRelations r
				where r.Category = :category6")
				.SetParameter("category6", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			session
				.CreateQuery(@"
				select d from Product p
				inner join p.Variants v
				inner join p.ProductDescriptions d
				left outer join fetch d.ProductDescriptionProperties dp
				left outer join fetch dp.ProductDefinitionField df
				inner join p.CategoryProductRelations r
				where r.Category = :category7")
				.SetParameter("category7", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<ProductDescription>();

			// Fills the variants' properties with their definition fields.
			session
				.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductProperties pp
				left outer join fetch pp.ProductDefinitionField field
				inner join p.CategoryProductRelations r
				where r.Category = :category8")
				.SetParameter("category8", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			// Fetches each variant's ParentProduct so going back to the parent needs no further
			// query.
			session
				.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				inner join fetch v.ParentProduct
				inner join p.CategoryProductRelations r
				where r.Category = :category9")
				.SetParameter("category9", category)
				.SetCacheable(isCacheable)
				.SetCacheRegion(cacheable)
				.Future<Product>();

			// Enumerating this future runs every query queued above in one round trip.
			return products;
		}
	}
}
