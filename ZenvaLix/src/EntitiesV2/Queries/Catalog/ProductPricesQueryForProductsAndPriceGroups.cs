/*
 * Loads, through NHibernate, the prices with minimum quantity one for a set of products across a
 * set of price groups. Each price's product, price group and currency are fetched in the same
 * query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductPricesQueryForProductsAndPriceGroups : ICannedQuery<ProductPrice>
    {
        private readonly IList<Guid> _productGuids;
        private readonly IList<Guid> _priceGroupGuids;
        
        public ProductPricesQueryForProductsAndPriceGroups(IList<Guid> productGuids, IList<Guid> priceGroupGuids)
        {
            _productGuids = productGuids;
            _priceGroupGuids = priceGroupGuids;
        }
        
        public IEnumerable<ProductPrice> Execute(ISession session)
        {
            // The {0} and {1} placeholders are filled with quoted guid lists; the fetch joins load
            // the price, product, group and currency together, so reading them later needs no
            // separate loads.
            const string hql = @"select productPrice 
                        from ProductPrice productPrice
                        inner join fetch productPrice.Price price
                        inner join fetch productPrice.Product
                        inner join fetch price.PriceGroup priceGroup
                        inner join fetch priceGroup.Currency
                        where
                            productPrice.Product.Guid in ({0}) 
                            and productPrice.Price.PriceGroup.Guid in ({1})
                            and productPrice.MinimumQuantity = 1
                        ";

            // Returns before building any HQL when either list is empty, so the query never
            // receives an empty in () list.
            if (_productGuids.Count == 0 || _priceGroupGuids.Count == 0)
            {
                return Enumerable.Empty<ProductPrice>();
            }

            IQuery query = session.CreateQuery(MutateForProductsAndPriceGroups(_productGuids, _priceGroupGuids, hql));
            // Marked cacheable, so NHibernate's query cache may serve repeat calls made with the
            // same guid lists.
            query.SetCacheable(true);

            return query.List<ProductPrice>();
        }

        private string MutateForProductsAndPriceGroups(IList<Guid> productGuids, IList<Guid> priceGroupGuids, string stringToMutate)
        {
            // Example: for products a and b and group g, the clauses become in ('a','b') and in
            // ('g'), with each Guid in its default hyphenated format.
            return string.Format(stringToMutate,
                string.Join(",", productGuids.Select(x => string.Format("'{0}'", x))),
                string.Join(",", priceGroupGuids.Select(x => string.Format("'{0}'", x))));
        }
    }
}
