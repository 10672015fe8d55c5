/*
 * Projects the ProductId of each product whose Sku and VariantSku both equal the given values into
 * ProductIdDto rows. A null variantSku matches nothing, because SQL equality never matches NULL.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductIdBySkuAndVariantSkuQuery : ICannedQuery<ProductIdDto>
    {
		private readonly string _sku;
        private readonly string _variantSku;

		public ProductIdBySkuAndVariantSkuQuery(string sku, string variantSku
		)
		{
            _sku = sku;
            _variantSku = variantSku;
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
                                      product.VariantSku = :VariantSku")
                    .SetString("ProductSku", _sku)
                    .SetString("VariantSku", _variantSku);

            // The ProductId alias maps by name onto ProductIdDto.ProductId.
            query.SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductIdDto)));

            return query.List<ProductIdDto>();
        }
    }
}
