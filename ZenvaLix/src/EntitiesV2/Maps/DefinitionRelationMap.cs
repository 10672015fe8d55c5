/*
 * Maps a sort-ordered link from a definition to a parent definition, cached read-write in the
 * CatalogFoundation region.
 */
using System;
using FluentNHibernate.Mapping;
using NHibernate;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class DefinitionRelationMap : BaseClassMap<DefinitionRelation>
	{
		public DefinitionRelationMap()
		{
			Cache.ReadWrite();
			Cache.Region("CatalogFoundation");
			
			Id(x => x.DefinitionRelationId);
			Map(x => x.Guid);
			References(x => x.Definition);
			// The parent gets its own column, ParentDefinitionId, separate from the column of the
			// Definition reference above.
			References(x => x.ParentDefinition).Column("ParentDefinitionId");
			Map(x => x.SortOrder);
		}
	}
}
