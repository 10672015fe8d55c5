/*
 * Maps DataType for NHibernate with its identifier and six plain columns.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public class DataTypeMap : ClassMap<DataType>
    {
        public DataTypeMap()
        {
            Id(x => x.DataTypeId);

            Map(x => x.BuiltIn);
            Map(x => x.DefinitionName);
            Map(x => x.Deleted);
            Map(x => x.Nullable);
            Map(x => x.TypeName);
            Map(x => x.ValidationExpression);

            // DataTypeEnums is mapped as a one-to-many collection using Fluent NHibernate
            // defaults.
            HasMany(x => x.DataTypeEnums);
        }
    }
}
