/*
 * Builds the property list of a non-deleted data type, returning null when none matches. A data
 * type without a definition gets one synthetic "Editor" item whose value is its DefinitionName.
 * Otherwise the values come from the injected entity-properties value query and are restamped with
 * the data type's own settings.
 */
using System;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.NHibernate.Impl
{
    public class DataTypeEntityPropertiesQuery : NHibernateQueryBase<EntityPropertiesQueryArgs, EntityPropertiesQueryResult>
    {
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }

        [Mandatory]
        public IQuery<EntityPropertiesValueQueryArgs, EntityPropertiesValueQueryResult> EntityPropertiesValueQuery { get; set; }

        public override EntityPropertiesQueryResult Execute(EntityPropertiesQueryArgs args)
        {
            var queryResult = new EntityPropertiesQueryResult();
            var dataType = SessionProvider.GetSession().Query<EntitiesV2.DataType>().FirstOrDefault(x => x.Guid == args.EntityGuid && !x.Deleted);

            if (dataType == null)
            {
                return null;
            }

            if (dataType.Definition == null)
            {
                // DataTypeGuid is a fresh Guid.NewGuid() on each call, so it differs between two
                // calls for the same data type, while the definition field guid is a fixed
                // constant.
                var theEditor = new EntityPropertiesQueryResult.Item
                {
                    Value = dataType.DefinitionName,
                    DisplayName = "Editor",
                    DataTypeGuid = Guid.NewGuid(),
                    DefinitionFieldGuid = Guid.Parse("3D17A5A5-564E-4B37-B44B-8691B3CCD43E")
                };

                queryResult.Items.Add(theEditor);
            }
            else
            {
                // The data type's own guid is passed as EntityGuid, so its values are read as
                // generic entity properties under its definition.
                var values = EntityPropertiesValueQuery.Execute(new EntityPropertiesValueQueryArgs
                {
                    EntityGuid = args.EntityGuid,
                    DefinitionGuid = dataType.Definition.Guid,
                    CultureCode = args.CultureCode,
                    Marker = args.Marker,
                    PageSize = args.PageSize

                }).Items;

                // Each item takes DataTypeGuid, Required and ValidationExpression from the data
                // type rather than from the field result. Required is the inverse of Nullable, and
                // Multilingual is not copied.
                foreach (var value in values.Select(x => new EntityPropertiesQueryResult.Item
                {
                    DefinitionFieldGuid = x.DefinitionFieldGuid,
                    DisplayName = x.DisplayName,
                    Value = x.Value,
                    DataTypeGuid = dataType.Guid,
                    Required = !dataType.Nullable,
                    ValidationExpression = dataType.ValidationExpression

                }).ToList())
                {
                    queryResult.Items.Add(value);
                }                
            }

            return queryResult;
        }
    }
}
