/*
 * Loads flat CategoryTreeView rows for the non-deleted categories of a set of catalog ids with raw
 * SQL. Rows are ordered by parent and then by sort order, so each parent's children come out
 * together in display order.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class AllCategoriesForCatalogsQuery : ICannedQuery<CategoryTreeView>
    {
        /// <summary>
        /// Must not be null, because Execute reads Count without a null check.
        /// </summary>
        private readonly IList<int> _catalogIds;

        public AllCategoriesForCatalogsQuery(IList<int> catalogIds)
        {
            _catalogIds = catalogIds;
        }

        public IEnumerable<CategoryTreeView> Execute(ISession session)
        {
            string categorySql = @"
				SELECT 
					category.ParentCategoryId AS ParentCategoryId,
					category.ProductCatalogId AS ProductCatalogId,
					category.Name as Name, 
					category.CategoryId as CategoryId, 
					category.Guid as Guid, 
					category.SortOrder as SortOrder
				FROM zenvaLix_Category category 
				WHERE category.Deleted=0 AND category.ProductCatalogId in (:catalogIds)
				ORDER BY category.ParentCategoryId, category.SortOrder";

            // An empty catalogIds list would give "in ()", which is rejected, so it yields no rows.
            if (_catalogIds.Count == 0)
                return new List<CategoryTreeView>();

            // SetParameterList expands :catalogIds into one bound value per id, so {3, 7} becomes
            // two parameters in the IN list.
            return session.CreateSQLQuery(categorySql).SetParameterList("catalogIds", _catalogIds).SetResultTransformer(Transformers.AliasToBean(typeof (CategoryTreeView))).List<CategoryTreeView>();
        }
    }
}
