/*
 * Loads a set of products by id together with most of their object graph. Execute queues
 * NHibernate future queries that share one id list, cache flag, cache region and timeout, and
 * NHibernate sends them together when the first future is enumerated. Only the first query's
 * result is returned. The rest exist so that the same session-tracked Product and
 * ProductDescription instances get their collections and associations filled. Each collection gets
 * its own query, so no single statement joins several collections and multiplies their rows.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class MultipleProductQuery : ICannedQuery<Product>
    {
        /// <summary>
        /// Bound to the in clause of every query in the batch; the constructor stores the caller's
        /// list as given.
        /// </summary>
        private readonly IList<int> _productIds;
        /// <summary>
        /// Passed to SetCacheable on every query, so either the whole batch uses the query cache or
        /// none of it does.
        /// </summary>
        private readonly bool _cachable;
        /// <summary>
        /// Applied to each query through SetTimeout, which NHibernate measures in seconds.
        /// </summary>
        private const int TimeoutPeriod = 6000;

        public MultipleProductQuery(IList<int> productProductIds, bool cachable)
        {
            _productIds = productProductIds;
            _cachable = cachable;
        }

        /// <summary>
        /// Returns the matching products with definition, fields, descriptions, prices, properties,
        /// relations and variants already loaded in the session. Ids with no product, or whose
        /// product has no definition because the first query inner-joins it, produce no entry. With
        /// no order by clause, results come back in no set order.
        /// </summary>
        public IEnumerable<Product> Execute(ISession session)
        {
            // A null or empty list returns an empty list before any query is built, so an empty in
            // clause is never sent.
            if (_productIds == null || !_productIds.Any())
            {
                return new List<Product>();
            }

            // One region shared by every query, so all cached results of the batch sit together.
            string cacheReg = Constants.Cache.Regions.CatalogFoundation;

            // This is the only future whose result is returned. The fetched definition is
            // single-valued, so each product yields one row and no duplicates.
            IEnumerable<Product> products = session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductDefinition
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Loads definition fields, their data types and, by left join, any enum values of each
            // type. The result is discarded because the loaded entities attach to the same session
            // instances. A definition with no fields matches no row here.
            session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductDefinition definition
				inner join fetch definition.ProductDefinitionFields field
				inner join fetch field.DataType dataType
				left outer join fetch dataType.DataTypeEnums
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Fills the definition's relations collection; a definition without relations gets no
            // row and is not filled by this batch.
            session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductDefinition definition
				inner join fetch definition.ProductDefinitionRelations pdr
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Field descriptions are kept apart from the data-type query above, so the two
            // field-level collections are not multiplied together in one result set.
            session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductDefinition definition
				inner join fetch definition.ProductDefinitionFields field
				inner join fetch field.ProductDefinitionFieldDescriptions
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // The left join keeps products with no descriptions, so their collection is still
            // initialized, as empty.
            session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductDescriptions description
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Selects the descriptions themselves, typed as ProductDescription, so their property
            // collections can be fetched one level deeper.
            session.CreateQuery(@"
				select d from Product p
				inner join p.ProductDescriptions d
				left outer join fetch d.ProductDescriptionProperties dp
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<ProductDescription>();

            // The price chain uses inner joins down to currency. A product with no prices, or a
            // chain missing any link, returns no rows and its price collection is not filled here.
            session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductPrices productPrices
                inner join fetch productPrices.Price price
				inner join fetch price.PriceGroup pg
				inner join fetch pg.Currency c
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Left join, so products without properties still get an empty collection.
            session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductProperties pp
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Category relations in a statement of their own, one row per relation.
            session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.CategoryProductRelations cpr
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductRelations pr
				where p.ProductId in (:ProductIds)")
               .SetParameterList("ProductIds", _productIds)
               .SetCacheable(_cachable)
               .SetCacheRegion(cacheReg)
               .SetTimeout(TimeoutPeriod)
               .Future<Product>();

            // Variants are Product rows too, as the later queries select them with
            // Future<Product>. Each query below repeats a product-level fetch one level down for
            // every variant.
            session.CreateQuery(@"
				select p from Product p
				inner join fetch p.Variants
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Same price chain as for products but left-joined, so variants without prices still
            // get an empty price collection.
            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductPrices productPrices
                left outer join fetch productPrices.Price price
				left outer join fetch price.PriceGroup pg
				left outer join fetch pg.Currency c
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductDescriptions d
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // As with product descriptions, selects the variant descriptions to fetch their
            // property collections.
            session.CreateQuery(@"
				select d from Product p
				inner join p.Variants v
				inner join v.ProductDescriptions d
				left outer join fetch d.ProductDescriptionProperties dp
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<ProductDescription>();

            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductProperties pp
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Reviews are fetched only for variants; no product-level query here loads them.
            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductReviews pr
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.CategoryProductRelations cpr
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Variants of each variant, one level down; deeper levels are not fetched.
            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.Variants vv
				where p.ProductId in (:ProductIds)")
               .SetParameterList("ProductIds", _productIds)
               .SetCacheable(_cachable)
               .SetCacheRegion(cacheReg)
               .SetTimeout(TimeoutPeriod)
               .Future<Product>();

            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductRelations prs
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Each variant's parent resolves to the product instance already loaded by the first
            // query in this session.
            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				inner join fetch v.ParentProduct
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _productIds)
                .SetCacheable(_cachable)
                .SetCacheRegion(cacheReg)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Enumerating the first future runs the whole queued batch. The list copy holds
            // results after the method returns.
            return products.ToList();
        }
    }
}
