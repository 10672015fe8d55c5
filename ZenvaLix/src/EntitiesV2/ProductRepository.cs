/*
 * Loads every product linked to a category, with its definition, descriptions, prices, properties
 * and variants, through one NHibernate session. GetForCategory registers eleven HQL queries as
 * futures, so NHibernate can send them together when the first result is enumerated. Only the
 * first query's result is returned. The other queries are run for their side effect: they fill
 * collections on the same entity instances held in the session. Running each fetch as its own
 * query stops several collections joined at once from multiplying the result rows.
 */
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2
{
	using System.Collections.Generic;
	using System.Linq;

	public class ProductRepository : Repository<Product>
	{
		public ProductRepository(ISessionProvider sessionProvider)
			: base(sessionProvider)
		{
		}

		public IList<Product> GetForCategory(Category category)
		{
			// This is the only query whose result is returned, so it sets the membership and the
			// SortOrder ordering of the list. The inner join fetch on ProductDefinition drops
			// products that have no definition.
			var tv = Session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductDefinition
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId
				order by r.SortOrder")
				.SetParameter("categoryId", category.CategoryId)
				.Future<Product>();

			// The result is discarded. The query only initializes ProductDescriptions on the
			// product instances already tracked by the session.
			Session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductDescriptions description
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId0")
				.SetParameter("categoryId0", category.CategoryId)
				.Future<Product>();

			Session.CreateQuery(@"
				select d from Product p
				inner join p.ProductDescriptions d
				left outer join fetch d.ProductDescriptionProperties dp
				left outer join fetch dp.ProductDefinitionField df
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId1")
				.SetParameter("categoryId1", category.CategoryId)
				.Future<ProductDescription>();

			Session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.PriceGroupPrices
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId2")
				.SetParameter("categoryId2", category.CategoryId)
				.Future<Product>();

			Session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductProperties pp
				left outer join fetch pp.ProductDefinitionField field
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId3")
				.SetParameter("categoryId3", category.CategoryId)
				.Future<Product>();

			// The inner join matches only products that have variants. Products without variants
			// do not get their Variants collection filled here.
			Session.CreateQuery(@"
				select p from Product p
				inner join fetch p.Variants
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId4")
				.SetParameter("categoryId4", category.CategoryId)
				.Future<Product>();

			// Fills PriceGroupPrices on each variant of the category's products.
			Session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.PriceGroupPrices
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId5")
				.SetParameter("categoryId5", category.CategoryId)
				.Future<Product>();

			Session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductDescriptions d
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId6")
				.SetParameter("categoryId6", category.CategoryId)
				.Future<Product>();

			Session.CreateQuery(@"
				select d from Product p
				inner join p.Variants v
				inner join p.ProductDescriptions d
				left outer join fetch d.ProductDescriptionProperties dp
				left outer join fetch dp.ProductDefinitionField df
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId7")
				.SetParameter("categoryId7", category.CategoryId)
				.Future<ProductDescription>();

			Session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductProperties pp
				left outer join fetch pp.ProductDefinitionField field
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId8")
				.SetParameter("categoryId8", category.CategoryId)
				.Future<Product>();

			// Fetches ParentProduct for each variant, so renderers can read the parent without a
			// further load.
			Session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				inner join fetch v.ParentProduct
				inner join p.CategoryProductRelations r
				where r.CategoryId = :categoryId9")
				.SetParameter("categoryId9", category.CategoryId)
				.Future<Product>();

			// Enumerating this future executes the pending batch of futures and returns the
			// ordered products.
			return tv.ToList();
		}
	}
}
