/*
 * Lists every non-deleted product catalog group as a StoreTreeView, using native SQL.
 */
using System;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    /// <summary>
    /// Property names must match the SQL column aliases, because AliasToBean assigns each column to
    /// the property of the same name.
    /// </summary>
    public class StoreTreeView{
        public int ProductCatalogGroupId { get; set; }
        public string Name { get; set; }
        public Guid Guid { get; set; }
    }

    public class AllStoresTreeViewQuery : ICannedQuery<StoreTreeView>
    {
        public System.Collections.Generic.IEnumerable<StoreTreeView> Execute(NHibernate.ISession session) {
            var query =                
				@"select 
					s.ProductCatalogGroupId AS ProductCatalogGroupId,
					s.Name as Name, 
					s.Guid as Guid 
				from zenvaLix_ProductCatalogGroup s 
				where s.Deleted = 0";

            return session.CreateSQLQuery(query).SetResultTransformer(Transformers.AliasToBean(typeof(StoreTreeView))).List<StoreTreeView>();
        }
    }
}
