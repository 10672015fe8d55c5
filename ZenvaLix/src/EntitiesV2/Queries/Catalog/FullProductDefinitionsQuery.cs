/*
 * Returns every ProductDefinition and, in the same batch, loads what the definitions depend on.
 * Five cacheable futures with a 60000 timeout are queued: all data types, data types with their
 * enums, all definitions, definitions with their fields and field descriptions, and definitions
 * with their relations. Only the definitions future is returned. The others fill the session's
 * instances, so that fields, descriptions, relations and data type enums are already in place.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class FullProductDefinitionsQuery: ICannedQuery<ProductDefinition>
	{
		public IEnumerable<ProductDefinition> Execute(ISession session)
		{
			session.CreateQuery( @"
				from DataType
			")
			.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
			.SetTimeout(60000).Future<DataType>();

			session.CreateQuery( @"
				select dataType from DataType dataType
				inner join fetch dataType.DataTypeEnums
			")
			.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
			.SetTimeout(60000).Future<DataType>();

			var definitions = session.CreateQuery( @"
				select definition from ProductDefinition definition
			")
			.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
			.SetTimeout(60000).Future<ProductDefinition>();

			// The inner join leaves definitions without fields out of this batch only. The left
			// join keeps fields that have no descriptions.
			session.CreateQuery( @"
				select definition from ProductDefinition definition
				inner join fetch definition.ProductDefinitionFields productDefinitionField
				left join fetch productDefinitionField.ProductDefinitionFieldDescriptions productDefinitionFieldDescriptions
			")
			.SetCacheable( true )
				.SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
			.SetTimeout( 60000 ).Future<ProductDefinition>();

			session.CreateQuery(@"
				select definition from ProductDefinition definition
				inner join fetch definition.ProductDefinitionRelations definitionRelation
			")
			.SetCacheable( true )
			.SetCacheRegion("Definitions")
			.SetTimeout( 60000 ).Future<ProductDefinition>();

			// Enumerating the definitions future sends all five queued queries in one round trip.
			var definitionsList = definitions.ToList();

			return definitionsList;
		}
	}
}
