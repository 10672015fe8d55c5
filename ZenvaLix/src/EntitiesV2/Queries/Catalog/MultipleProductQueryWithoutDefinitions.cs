/*
 * Loads products by id with descriptions, prices, properties, category and product relations and
 * the same variant graph as MultipleProductQuery, but fetches no definitions and sets no query
 * cache. It queues NHibernate future queries over one id list and timeout and returns only the
 * first result. The others fill collections on the session's Product and ProductDescription
 * instances. ToList at the end runs the batch. The first query has no join, so a product is
 * returned whether or not it has a definition.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class MultipleProductQueryWithoutDefinitions : ICannedQuery<Product>
    {
        /// <summary>
        /// Bound to the in clause of every query; the constructor stores the caller's list as
        /// given.
        /// </summary>
        private readonly IList<int> _ids;
        /// <summary>
        /// Passed to SetTimeout on each query, which NHibernate counts in seconds.
        /// </summary>
        private const int TimeoutPeriod = 6000;

        public MultipleProductQueryWithoutDefinitions(IList<int> productIds)
        {
            _ids = productIds;
        }

        public IEnumerable<Product> Execute(ISession session)
        {
            // Plain select with no fetch. It yields one row per matching product and is the only
            // result handed back.
            IEnumerable<Product> products = session.CreateQuery(@"
				select p from Product p
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Left join initializes the description collection, as empty where a product has none.
            session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductDescriptions description
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Selects descriptions as ProductDescription so their property collections load one
            // level deeper.
            session.CreateQuery(@"
				select d from Product p
				inner join p.ProductDescriptions d
				left outer join fetch d.ProductDescriptionProperties dp
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<ProductDescription>();

            // Inner joins down to currency. A product with no complete price chain gets no rows
            // and its prices are not filled here.
            session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductPrices productPrices
                inner join fetch productPrices.Price price
				inner join fetch price.PriceGroup pg
				inner join fetch pg.Currency c
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductProperties pp
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.CategoryProductRelations cpr
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductRelations pr
				where p.ProductId in (:ProductIds)")
               .SetParameterList("ProductIds", _ids)
               .SetTimeout(TimeoutPeriod)
               .Future<Product>();

            // Variants are Products themselves, so the queries below repeat the product-level
            // fetches for each variant.
            session.CreateQuery(@"
				select p from Product p
				inner join fetch p.Variants
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Left joins here, unlike the product price query, so variants without prices get an
            // empty collection.
            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductPrices productPrices
                left outer join fetch productPrices.Price price
				left outer join fetch price.PriceGroup pg
				left outer join fetch pg.Currency c
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductDescriptions d
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            session.CreateQuery(@"
				select d from Product p
				inner join p.Variants v
				inner join v.ProductDescriptions d
				left outer join fetch d.ProductDescriptionProperties dp
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<ProductDescription>();

            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductProperties pp
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Reviews are loaded for variants only.
            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductReviews pr
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.CategoryProductRelations cpr
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Only one level of nested variants is fetched.
            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.Variants vv
				where p.ProductId in (:ProductIds)")
               .SetParameterList("ProductIds", _ids)
               .SetTimeout(TimeoutPeriod)
               .Future<Product>();

            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				left outer join fetch v.ProductRelations prs
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();

            // Parent products resolve to the instances the first query already loaded in this
            // session.
            session.CreateQuery(@"
				select v from Product p
				inner join p.Variants v
				inner join fetch v.ParentProduct
				where p.ProductId in (:ProductIds)")
                .SetParameterList("ProductIds", _ids)
                .SetTimeout(TimeoutPeriod)
                .Future<Product>();
            
            // Enumerating the first future executes the full batch; the list copy keeps results
            // after return.
            return products.ToList();
        }
    }
}
