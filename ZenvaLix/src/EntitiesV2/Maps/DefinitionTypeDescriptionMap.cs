/*
 * Maps localized names of definition types; culture code, display name and the owning type are
 * required, and the description may be null.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DefinitionTypeDescriptionMap : BaseClassMap<DefinitionTypeDescription>
    {
        public DefinitionTypeDescriptionMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.DefinitionTypeDescriptionId);
            Map(x => x.CultureCode).Not.Nullable();
            Map(x => x.DisplayName).Not.Nullable();
            Map(x => x.Description);
			Map(x => x.Guid);

            References(x => x.DefinitionType).Not.Nullable();
        }
    }
}
