/*
 * Loads all product definitions and, in the same round trip, fills the session with their related
 * data. Five queries are registered as futures, and NHibernate sends them as one batch when the
 * first future is enumerated, here by ToList on the definitions result. The fetch-join queries
 * load DataTypeEnums, ProductDefinitionFields and ProductDefinitionRelations onto the same entity
 * instances, so later navigation of those collections needs no further query.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class AllProductDefinitionsQuery : ICannedQuery<ProductDefinition>
	{
		public IEnumerable<ProductDefinition> Execute(ISession session)
		{
			session.CreateQuery(@"
				from DataType
			")
				.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
				.SetTimeout(60000)
				.Future<DataType>()
				;

			session.CreateQuery(@"
				select dataType from DataType dataType
				inner join fetch dataType.DataTypeEnums
			")
				.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
				.SetTimeout(60000)
				.Future<DataType>()
				;

			// Only this future is returned; the other four are there for their effect on the
			// session.
			var productDefinitions = session.CreateQuery(@"
				select definition from ProductDefinition definition
			")
				.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
				.SetTimeout(60000)
				.Future<ProductDefinition>()
				;

			session.CreateQuery(@"
				select definition from ProductDefinition definition
				inner join fetch definition.ProductDefinitionFields productDefinitionField
			")
				.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
				.SetTimeout(60000)
				.Future<ProductDefinition>()
				;

			session.CreateQuery(@"
				select definition from ProductDefinition definition
				inner join fetch definition.ProductDefinitionRelations definitionRelation
			")
				.SetCacheable(true)
				.SetCacheRegion("Definitions")
				.SetTimeout(60000)
				.Future<ProductDefinition>()
				;

			return productDefinitions.ToList();
		}
	}
}
