/*
 * Maps EntityUiDescription, a display name and description for one culture, cached read-write in
 * the backend region.
 */
using System;
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class EntityUiDescriptionMap : BaseClassMap<EntityUiDescription>
    {
        public EntityUiDescriptionMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.Backend);
            Id(x => x.EntityUiDescriptionId);

            Map(x => x.CultureCode).Not.Nullable();
            Map(x => x.DisplayName).Not.Nullable();
            Map(x => x.Description);
            Map(x => x.Guid);
            // Every description must belong to an EntityUi; EntityUiMap's inverse set relies on
            // this reference to write the key.
            References(x => x.EntityUi).Not.Nullable();
        }
    }
}
