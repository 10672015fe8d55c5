/*
 * Loads one level of the category tree, ordered by SortOrder and excluding deleted categories:
 * either the children of one category or the root categories of one catalog.
 */
using NHibernate;
using NHibernate.Transform;
using System;
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    /// <summary>
    /// AliasToBean fills each property from the alias with the same name. Properties a query leaves
    /// out keep their defaults, so ParentCategoryId and ProductCatalogId stay null and 0 in this
    /// query's results.
    /// </summary>
    public class CategoryTreeView {
        public Nullable<int> ParentCategoryId { get; set; }
        public int ProductCatalogId { get; set; }
        public int CategoryId { get; set; }
        public string Name { get; set; }
        public Guid Guid { get; set; }
        public bool HasChildren { get; set; }
        public bool HasProducts { get; set; }
        public int SortOrder { get; set; }
    }

    public class CategoryTreeViewQuery : ICannedQuery<CategoryTreeView>
    {
        private readonly int _id;
        private readonly bool _isCategoryId;

        public CategoryTreeViewQuery(int id, bool isCategoryId)
        {
            _id = id;
            _isCategoryId = isCategoryId;
        }

        public IEnumerable<CategoryTreeView> Execute(ISession session)
        {
	        // HasChildren ignores deleted children, while HasProducts counts any product relation.
	        var query = @"SELECT 
						category.Name		AS Name,
						category.CategoryId AS CategoryId,
						category.Guid       AS Guid,
							case
								WHEN exists(From Category where ParentCategoryId = category.CategoryId and Deleted = false) 
								THEN True
							else False
							end AS HasChildren,
							case
								WHEN exists(From CategoryProductRelation where CategoryId = category.CategoryId) 
								THEN True
							else False
							end AS HasProducts,
						category.SortOrder AS SortOrder
						FROM Category category
						WHERE category.Deleted = false";

	        // For example, (5, true) returns the children of category 5, while (5, false) returns
	        // the categories of catalog 5 that have no parent.
	        if (_isCategoryId) {
		        query += " AND category.ParentCategory.CategoryId = :id";
	        } else {
				query += " AND category.ProductCatalog.ProductCatalogId = :id";
				query += " AND category.ParentCategory = null";
			}

	        query += " ORDER BY category.SortOrder";

	        var sqlQuery = session.CreateQuery(query).SetParameter("id", _id);
			sqlQuery.SetResultTransformer(new AliasToBeanResultTransformer(typeof(CategoryTreeView))).SetCacheRegion(Constants.Cache.Regions.CatalogFoundation).Future<CategoryTreeView>();

			return sqlQuery.Enumerable<CategoryTreeView>();
        }
    }
}
