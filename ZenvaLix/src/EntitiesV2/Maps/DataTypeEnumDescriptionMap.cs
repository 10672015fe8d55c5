/*
 * Maps localized names of data type enum values. Culture code, display name and the enum value are
 * required, and saving a description cascades saves and updates to its enum value.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DataTypeEnumDescriptionMap : BaseClassMap<DataTypeEnumDescription>
    {
        public DataTypeEnumDescriptionMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.DataTypeEnumDescriptionId);
            Map(x => x.Description);
            Map(x => x.DisplayName).Not.Nullable();
            Map(x => x.CultureCode).Not.Nullable();
            Map(x => x.Guid);

            References(x => x.DataTypeEnum).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
