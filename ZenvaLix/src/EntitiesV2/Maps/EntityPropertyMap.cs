/*
 * Maps a versioned, optionally culture-specific value tied to an entity by EntityId and to a
 * required definition field; not cached.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class EntityPropertyMap : BaseClassMap<EntityProperty>
    {
		public EntityPropertyMap()
		{
			Id(x => x.EntityPropertyId);
			Map(x => x.Value).Length(4001).Not.Nullable();
			Map(x => x.Version).Not.Nullable();
			Map(x => x.CultureCode);
			// Generated.Never: the application supplies EntityId, and NHibernate does not re-read
			// it after insert.
			Map(x => x.EntityId).Not.Nullable().Generated.Never();
			Map(x => x.Guid);

			References(x => x.DefinitionField).Not.Nullable();
		}
	}
}
