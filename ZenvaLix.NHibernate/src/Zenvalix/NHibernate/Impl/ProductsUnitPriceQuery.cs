/*
 * Looks up unit prices for a set of products across a set of price groups with one cacheable HQL
 * query, optionally narrowed to a single minimum quantity, and returns each matching row as a
 * ProductsUnitPriceQueryResult.Item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
    public class ProductsUnitPriceQuery : NHibernateQueryBase<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult>
    {
        /// <summary>
        /// Fills {0} with the product guids and {1} with the price-group guids, each quoted and
        /// comma-joined, so two guids a and b become 'a','b'.
        /// </summary>
        protected virtual string MutateForPriceGroupGuidsAndProductGuids(IList<Guid> productGuids, IList<Guid> priceGroupGuids, string queryToMutate)
        {
            return string.Format(queryToMutate, string.Join(",", productGuids.Select(x => string.Format("'{0}'",x))), string.Join(",", priceGroupGuids.Select(x => string.Format("'{0}'",x))));
        }

        public override ProductsUnitPriceQueryResult Execute(ProductsUnitPriceQueryArgs args)
        {
            const string hql = @"select productPrice.Product.Guid as ProductGuid, 
                                          productPrice.Price.PriceGroup.Guid as PriceGroupGuid,
                                          productPrice.Price.PriceGroup.Name as PriceGroupName,
                                          productPrice.Price.Amount as UnitPrice,
                                          productPrice.MinimumQuantity as MinimumQuantity
                from ProductPrice as productPrice
                where
                    productPrice.Product.Guid in ({0})
                    and
                    productPrice.Price.PriceGroup.Guid in ({1})";

            var hqlForMinimumQuantity = hql;

            // A MinimumQuantity of 0 means no quantity filter; any other value appends the clause
            // that names :minimumQuantity.
            if (args.MinimumQuantity != 0)
            {
                hqlForMinimumQuantity += "and productPrice.MinimumQuantity = :minimumQuantity";
            }

            IQuery query = SessionProvider.GetSession().CreateQuery(
                this.MutateForPriceGroupGuidsAndProductGuids(args.ProductGuids, args.PriceGroupGuids,
                                                                hqlForMinimumQuantity)).SetCacheable(true);

            // The parameter is bound under the same test that appended its clause, so the two
            // checks must stay in step.
            if (args.MinimumQuantity != 0)
            {
                query = query.SetParameter("minimumQuantity", args.MinimumQuantity);
            }

            IList<ProductsUnitPriceQueryResult.Item> productPrices;

            // The transformer copies each column onto the Item member named by its alias, so the
            // as-names in the HQL must match Item's members.
            productPrices = query.SetResultTransformer(new AliasToBeanResultTransformer(typeof (ProductsUnitPriceQueryResult.Item)))
                                 .List<ProductsUnitPriceQueryResult.Item>();
            return new ProductsUnitPriceQueryResult
                       {
                           Items = productPrices
                       };
        }
    }
}
