/*
 * Fetches price rows for a set of products restricted to a set of price groups, using an HQL query
 * with the requested guids written directly into its text. The rows are mapped by column alias
 * onto result items, and the result is returned with an empty property bag.
 */
namespace ZenvaLix.NHibernate.Impl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::NHibernate.Transform;
    using ZenvaLix.Catalog.Models;

    public class ProductPriceQuery : NHibernateQueryBase<ProductPriceQueryArgs, ProductPriceQueryResult>
    {
        /// <summary>
        /// Quotes each guid and joins the quoted guids with commas. Product guids fill {0} and
        /// price group guids fill {1}. For example, guids g1 and g2 become 'g1','g2'.
        /// </summary>
        protected virtual string MutateForPriceGroupGuidsAndProductGuids(IList<Guid> productGuids, IList<Guid> priceGroupGuids, string queryToMutate)
        {
            return string.Format(queryToMutate, string.Join(",", productGuids.Select(x => string.Format("'{0}'", x))), string.Join(",", priceGroupGuids.Select(x => string.Format("'{0}'", x))));
        }

        public override ProductPriceQueryResult Execute(ProductPriceQueryArgs args)
        {
            // Each column alias must match a property name on ProductPriceQueryResult.Item,
            // because AliasToBean sets properties by alias. TaxRate is taken from the price
            // group's VATRate.
            var query = @"select productPrice.Product.Guid as ProductGuid, 
                                          productPrice.Price.PriceGroup.Guid as PriceGroupGuid,
                                          productPrice.Price.Amount as Amount,
                                          productPrice.MinimumQuantity as MinimumQuantity,
                                          productPrice.Price.PriceGroup.Currency.ISOCode as CurrencyISOCode,
                                          productPrice.Price.PriceGroup.VATRate as TaxRate,
                                          productPrice.Product.Sku as Sku,
                                          productPrice.Product.VariantSku as VariantSku
                from ProductPrice as productPrice
                where
                    productPrice.Product.Guid in ({0})
                    and
                    productPrice.Price.PriceGroup.Guid in ({1})";

            var productPrices = this.SessionProvider.GetSession()
                .CreateQuery(this.MutateForPriceGroupGuidsAndProductGuids(args.ProductGuids, args.PriceGroupGuids, query))
                .SetCacheable(true)
                .SetResultTransformer(
                    Transformers.AliasToBean(typeof(ProductPriceQueryResult.Item)))
                .List<ProductPriceQueryResult.Item>();
            
            // Properties is always an empty dictionary. Only Items carries data.
            return new ProductPriceQueryResult
            {
                Properties = new Dictionary<string, object>(),
                Items = productPrices
            };
        }
    }
}
