/*
 * Loads every catalog not flagged deleted with one raw SQL query, in SortOrder order, and maps
 * each row onto a flat CatalogTreeView object instead of a full entity.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class CatalogTreeView
    {
        public int ProductCatalogGroupId { get; set; }
        public int ProductCatalogId { get; set; }
        public string Name { get; set; }
        public Guid Guid { get; set; }
        public int SortOrder { get; set; }
    }

    public class AllCatalogsTreeViewQuery : ICannedQuery<CatalogTreeView>
    {
        public IEnumerable<CatalogTreeView> Execute(ISession session)
        {
            string catalogSql = @"select 
					c.ProductCatalogGroupId AS ProductCatalogGroupId,
					c.ProductCatalogId AS ProductCatalogId,
					c.Name as Name, 
					c.Guid as Guid,
					c.SortOrder as SortOrder
				from zenvaLix_ProductCatalog c 
				where c.Deleted = 0
				order by c.SortOrder";

            // AliasToBean matches each SQL column alias to the CatalogTreeView property of the
            // same name, so an alias and its property must be renamed together or the value is not
            // mapped.
            return session.CreateSQLQuery(catalogSql).SetResultTransformer(Transformers.AliasToBean(typeof (CatalogTreeView))).List<CatalogTreeView>();
        }
    }
}
