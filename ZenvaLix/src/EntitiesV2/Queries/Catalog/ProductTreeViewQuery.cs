/*
 * Lists the products directly related to one category as tree nodes, in the relation's SortOrder,
 * each flagged by whether any product has it as parent. The HQL projects straight into
 * ProductTreeView by alias, with ParentId holding the category id.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    /// <summary>
    /// Flat node row shared with ProductVariantTreeViewQuery. There ParentId is the parent product
    /// id; here it is the category id.
    /// </summary>
    public class ProductTreeView
    {
        public int ParentId { get; set; }
        public int ProductId { get; set; }
        public string Name { get; set; }
        public string Sku { get; set; }
        public string VariantSku { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// True when at least one Product row has this ProductId as its ParentProductId.
        /// </summary>
        public bool HasChildren { get; set; }
    }

    public class ProductTreeViewQuery : ICannedQuery<ProductTreeView>
    {
        readonly int _categoryId;
        public ProductTreeViewQuery(int categoryId)
        {
            _categoryId = categoryId;
        }

        public IEnumerable<ProductTreeView> Execute(ISession session)
        {
            // Example: if product 7 is related to category 3 and one product has ParentProductId
            // 7, the row has ProductId 7, ParentId 3 and HasChildren true. A product related to
            // the category twice appears once per relation.
            var hql = @"SELECT 
						product.Name		AS Name,
						product.Sku			AS Sku,
						product.VariantSku	AS VariantSku,
						product.ProductId   AS ProductId,
						relation.Category.CategoryId AS ParentId,
						product.Guid        AS Guid,
							case
								WHEN exists(From Product where ParentProductId = product.ProductId) 
								THEN True
							else False
							end AS HasChildren
						FROM CategoryProductRelation relation JOIN relation.Product product
						WHERE relation.Category.CategoryId = :id
						ORDER BY relation.SortOrder";

            // The constructor's category id is the only parameter. An id with no relations yields
            // no rows.
            var query = session.CreateQuery(hql)
                               .SetParameter("id", _categoryId);

            query.SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductTreeView)))
                 .SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
                     .Future<ProductTreeView>();

            return query.Enumerable<ProductTreeView>();
        }
    }
}
