/*
 * Maps DataTypeEnumDescription for NHibernate with an identifier and four plain columns;
 * DataTypeEnumId is a raw value rather than a reference.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public class DataTypeEnumDescriptionMap : ClassMap<DataTypeEnumDescription>
    {
        public DataTypeEnumDescriptionMap()
        {
            Id(x => x.DataTypeEnumDescriptionId);

            Map(x => x.Description);
            Map(x => x.DisplayName);
            Map(x => x.CultureCode);
            Map(x => x.DataTypeEnumId);
        }
    }
}
