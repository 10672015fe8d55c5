/*
 * Maps localized display text for definition fields. Unlike the other maps, it caches in the
 * transaction region, and its culture code may be null.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DefinitionFieldDescriptionMap : BaseClassMap<DefinitionFieldDescription>
    {
        public DefinitionFieldDescriptionMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.TransactionFoundation);

            Id(x => x.DefinitionFieldDescriptionId);
            Map(x => x.CultureCode).Nullable();
            Map(x => x.DisplayName);
            Map(x => x.Description);
            Map(x => x.Guid);
            References(x => x.DefinitionField);
        }
    }
}
