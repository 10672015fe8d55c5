/*
 * Maps EntityUi, one row per unique Type with a UI path and sort order, which owns its per-culture
 * descriptions.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class EntityUiMap : BaseClassMap<EntityUi>
    {
        public EntityUiMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.Backend);
            Id(x => x.EntityUiId);

            Map(x => x.Type).Unique().Not.Nullable();
            Map(x => x.VirtualPathUi).Not.Nullable();
            Map(x => x.SortOrder);
            Map(x => x.Guid);

            // Inverse, so each description's EntityUi reference writes the key. AllDeleteOrphan
            // deletes a description when it is dropped from the set or its EntityUi is deleted.
            HasMany(x => x.EntityUiDescriptions).AsSet().BatchSize(2000).Inverse().Cascade.AllDeleteOrphan().Cache.ReadWrite();
        }
    }
}
