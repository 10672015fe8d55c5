/*
 * Maps definition types, each with a required deleted flag.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DefinitionTypeMap : BaseClassMap<DefinitionType>
    {
        public DefinitionTypeMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.DefinitionTypeId);
            Map(x => x.Name);
            Map(x => x.SortOrder);
            Map(x => x.Deleted).Not.Nullable();
			Map(x => x.Guid);

            // This collection has no cascade and is not inverse, so saving a type does not save
            // its definitions, yet this side still writes their foreign key.
            HasMany(x => x.Definitions);
            // Descriptions are owned: each one's reference writes the key, and orphans are
            // deleted.
            HasMany(x => x.DefinitionTypeDescriptions).Inverse().Cascade.AllDeleteOrphan();
        }
    }
}
