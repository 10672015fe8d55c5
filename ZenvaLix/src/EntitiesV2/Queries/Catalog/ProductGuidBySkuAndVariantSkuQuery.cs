/*
 * Finds the Guid of each product whose Sku and VariantSku both equal the given values, with an HQL
 * projection mapped onto ProductGuidDto. The result can be empty or hold several rows. Because the
 * variant test uses plain SQL equality, a null variantSku matches no product.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductGuidBySkuAndVariantSkuQuery : ICannedQuery<ProductGuidDto>
    {
		private readonly string _sku;
        private readonly string _variantSku;

		public ProductGuidBySkuAndVariantSkuQuery(string sku, string variantSku)
		{
            _sku = sku;
            _variantSku = variantSku;
        }

		public IEnumerable<ProductGuidDto> Execute(ISession session)
        {
            var query =
                session.CreateQuery(
                    @"SELECT 
                            product.Guid AS ProductGuid
                            FROM Product product
                                WHERE product.Sku = :ProductSku
                                   AND
                                      product.VariantSku = :VariantSku")
                    .SetString("ProductSku", _sku)
                    .SetString("VariantSku", _variantSku);

            // AliasToBean fills ProductGuidDto.ProductGuid from the ProductGuid alias, so the
            // alias and the property name must stay the same.
            query.SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductGuidDto)));

            return query.List<ProductGuidDto>();
        }
    }

    /// <summary>
    /// The single property name has to equal the query alias for AliasToBean to set it.
    /// </summary>
    public class ProductGuidDto
    {
        public Guid ProductGuid { get; set; }
    }
}
