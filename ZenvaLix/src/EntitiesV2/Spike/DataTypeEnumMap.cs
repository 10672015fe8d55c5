/*
 * Maps one allowed value of a data type, with its owning data type id, its deleted flag and its
 * descriptions.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public class DataTypeEnumMap : ClassMap<DataTypeEnum>
    {
        public DataTypeEnumMap()
        {
            Id(x => x.DataTypeEnumId);
            Map(x => x.DataTypeId);
            Map(x => x.Deleted);
            Map(x => x.Value);

            HasMany(x => x.DataTypeEnumDescriptions);
        }
    }
}
