/*
 * Maps a required, sort-ordered link from a product definition to its parent product definition,
 * cached in the CatalogFoundation region.
 */
using System;
using FluentNHibernate.Mapping;
using NHibernate;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.EntitiesV2.Maps
{
	/// <summary>
	/// Mapping of <see cref="ProductDefinitionRelation"/> class.
	/// </summary>
	public class ProductDefinitionRelationMap : BaseClassMap<ProductDefinitionRelation>
	{
		public ProductDefinitionRelationMap()
		{
			Cache.ReadWrite();
			Cache.Region("CatalogFoundation");
			
			Id(x => x.ProductDefinitionRelationId);
			Map(x => x.Guid);
			References(x => x.ProductDefinition).Not.Nullable();
			// Named explicitly so the parent reference gets its own column, apart from the
			// ProductDefinition reference.
			References(x => x.ParentProductDefinition).Column("ParentProductDefinitionId").Not.Nullable();
			Map(x => x.SortOrder).Not.Nullable();
		}
	}
}
