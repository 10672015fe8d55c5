/*
 * Builds the property list for a non-deleted data type, or returns null when it is not found. A
 * data type without a definition gets a single item that carries its DefinitionName. Otherwise the
 * work goes to the injected EntityPropertiesQuery with the data type's definition Guid. Each
 * returned item is copied, and its data type Guid, required flag and validation expression are
 * replaced with the data type's own.
 */
using System;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.NHibernate.Impl
{
    public class DataTypePropertiesQuery : NHibernateQueryBase<EntityPropertiesQueryArgs, EntityPropertiesQueryResult>
    {
        [Mandatory]
        public IQuery<EntityPropertiesQueryArgs, EntityPropertiesQueryResult> EntityPropertiesQuery { get; set; }

        public override EntityPropertiesQueryResult Execute(EntityPropertiesQueryArgs args)
        {
            var result = new EntityPropertiesQueryResult();

            var dataType = SessionProvider.GetSession().Query<DataType>().FirstOrDefault(x => x.Guid == args.EntityGuid && !x.Deleted);

            if (dataType == null)
            {
                return null;
            }

            if (dataType.Definition == null)
            {
                // This item is built in code rather than loaded. Its DataTypeGuid is a new random
                // Guid on every call, while its DefinitionFieldGuid is a fixed constant, so only
                // the latter is stable across calls.
                var fakeDataTypeItem = new EntityPropertiesQueryResult.Item
                {
                    Value = dataType.DefinitionName,
                    DisplayName = "Editor",
                    DataTypeGuid = Guid.NewGuid(),
                    DefinitionFieldGuid = Guid.Parse("3D17A5A5-564E-4B37-B44B-8691B3CCD43E")
                };
                result.Items.Add(fakeDataTypeItem);
            }
            else
            {
                var searchResult = EntityPropertiesQuery.Execute(
                    new EntityPropertiesQueryArgs
                    {
                        EntityGuid = args.EntityGuid,
                        DefinitionGuid = dataType.Definition.Guid,
                        CultureCode = args.CultureCode,
                        Marker = args.Marker,
                        PageSize = args.PageSize
                    });

                // Required is the inverse of Nullable. DataTypeGuid, Required and
                // ValidationExpression are the same for every copied item. Multilingual from the
                // delegated items is not carried over.
                foreach (var item in searchResult.Items.Select(x => new EntityPropertiesQueryResult.Item
                {
                    DefinitionFieldGuid = x.DefinitionFieldGuid,
                    DisplayName = x.DisplayName,
                    Value = x.Value,
                    DataTypeGuid = dataType.Guid,
                    Required = !dataType.Nullable,
                    ValidationExpression = dataType.ValidationExpression
                }).ToList())
                {
                    result.Items.Add(item);
                }
            }
            return result;
        }
    }
}
