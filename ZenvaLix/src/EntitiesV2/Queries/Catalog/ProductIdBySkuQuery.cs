/*
 * Returns ProductIdDto rows for products with the given Sku that have no ParentProduct, which
 * leaves out the variant rows that hang under a parent.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductIdBySkuQuery : ICannedQuery<ProductIdDto>
    {
		private readonly string _sku;

		public ProductIdBySkuQuery(string sku)
		{
            _sku = sku;
        }

		public IEnumerable<ProductIdDto> Execute(ISession session)
        {
            var query =
                session.CreateQuery(
                    @"SELECT
                           product.ProductId AS ProductId
                            FROM Product product
                            WHERE product.Sku = :ProductSku
                                AND
                                product.ParentProduct IS NULL
                          ")
                    .SetString("ProductSku", _sku);

            query.SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductIdDto)));

            return query.List<ProductIdDto>();
        }
    }
}
