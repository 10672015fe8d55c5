/*
 * Lists the direct child products of one product as ProductTreeView nodes. ParentId is that
 * product's id, and HasChildren shows whether a child has children of its own. The query has no
 * ORDER BY, so row order is whatever the database returns.
 */
using NHibernate;
using NHibernate.Transform;
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductVariantTreeViewQuery : ICannedQuery<ProductTreeView>
    {
        readonly int _productId;
        public ProductVariantTreeViewQuery(int productId)
        {
            _productId = productId;
        }

        public IEnumerable<ProductTreeView> Execute(ISession session)
        {
            // The WHERE goes through ParentProduct, so only products that have a parent can match.
            // An id whose product has no children yields an empty list.
            var hql = @"SELECT
						product.ParentProduct.ProductId As ParentId,
						product.Name		AS Name,
						product.Sku			AS Sku,
						product.VariantSku	AS VariantSku,
						product.ProductId   AS ProductId,
						product.Guid       AS Guid,
							case
								WHEN exists(From Product where ParentProductId = product.ProductId) 
								THEN True
							else False
							end AS HasChildren
						FROM Product product
						WHERE product.ParentProduct.ProductId = :id";

            var query = session.CreateQuery(hql).SetParameter("id", _productId);

            query.SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductTreeView)))
                 .SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
                     .Future<ProductTreeView>();

            // List runs the query at once and returns the materialized rows.
            return query.List<ProductTreeView>();
        }
    }
}
