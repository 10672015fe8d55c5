/*
 * Maps data types with a required type name, definition name and validation expression, along with
 * their enum values, properties and definition, cached in the catalog region.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DataTypeMap : BaseClassMap<DataType>
    {
        public DataTypeMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.DataTypeId);
            Map(x => x.CreatedOn);
            Map(x => x.CreatedBy);
            Map(x => x.ModifiedOn);
            Map(x => x.ModifiedBy);
            Map(x => x.BuiltIn);
            Map(x => x.DefinitionName).Not.Nullable();
            Map(x => x.Deleted);
            Map(x => x.Nullable);
            Map(x => x.TypeName).Not.Nullable();
            Map(x => x.ValidationExpression).Not.Nullable();
            Map(x => x.Guid);
            // Enum values removed from the set are deleted, and each enum value's own reference
            // writes the foreign key.
            HasMany(x => x.DataTypeEnums).AsSet().Cascade.AllDeleteOrphan().Inverse().Cache.ReadWrite();
            // Properties are joined where EntityId equals this data type's Guid, not its id. The
            // collection is not inverse, so this side writes EntityId, and removing a property
            // does not delete it.
            HasMany(x => x.Properties).KeyColumn("EntityId")
              .PropertyRef("Guid")
              .Cascade
              .SaveUpdate();

            References(x => x.Definition).Cascade.SaveUpdate();
        }
    }
}
