/*
 * Maps the allowed values of a data type; each value needs a sort order and a parent data type.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DataTypeEnumMap : BaseClassMap<DataTypeEnum>
    {
        public DataTypeEnumMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.DataTypeEnumId);
            Map(x => x.Deleted);
            Map(x => x.Value);
            Map(x => x.SortOrder).Not.Nullable();
            Map(x => x.Guid);
            // The description's own reference writes the foreign key, and any description removed
            // from this collection is deleted.
            HasMany(x => x.DataTypeEnumDescriptions).Cascade.AllDeleteOrphan().Inverse().Cache.ReadWrite();

            References(x => x.DataType).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
