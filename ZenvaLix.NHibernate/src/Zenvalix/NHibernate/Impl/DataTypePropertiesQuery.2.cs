/*
 * Produces property rows for a non-deleted data type, or null when no data type matches the Guid.
 * A data type without a definition gets a single row named "Editor" holding its definition name.
 * Otherwise the rows come from the injected entity properties query, run against the data type's
 * definition, and each row is rebuilt with the data type's Guid, its required flag and its
 * validation expression.
 */
using System;
using System.Linq;
using NHibernate.Linq;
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
            var model = new EntityPropertiesQueryResult();
            var dataType = SessionProvider.GetSession().Query<DataType>().FirstOrDefault(x => x.Guid == args.EntityGuid && !x.Deleted);
            if (dataType == null)
            {
                return null;
            }

            if (dataType.Definition == null)
            {
                // The row gets a fresh random DataTypeGuid on every call, so it is not stable
                // between requests, while its DefinitionFieldGuid is a fixed constant.
                var item = new EntityPropertiesQueryResult.Item
                {
                    Value = dataType.DefinitionName,
                    DisplayName = "Editor",
                    DataTypeGuid = Guid.NewGuid(),
                    DefinitionFieldGuid = Guid.Parse("3D17A5A5-564E-4B37-B44B-8691B3CCD43E")
                };
                model.Items.Add(item);
                return model;
            }

       
            // Marker and page size pass straight through, so paging is done entirely by the inner
            // query.
            var results =
                EntityPropertiesQuery.Execute(new EntityPropertiesQueryArgs
                {
                    EntityGuid = args.EntityGuid,
                    DefinitionGuid = dataType.Definition.Guid,
                    CultureCode = args.CultureCode,
                    Marker = args.Marker,
                    PageSize = args.PageSize
                });
            
            // Only field Guid, display name and value survive from each inner row. Required is the
            // inverse of Nullable, so a data type with Nullable false marks every row required.
            var modifiedItems = results.Items.Select(x =>
                    new EntityPropertiesQueryResult.Item
                    {
                        DefinitionFieldGuid = x.DefinitionFieldGuid,
                        DisplayName = x.DisplayName,
                        Value = x.Value,
                        DataTypeGuid = dataType.Guid,
                        Required = !dataType.Nullable,
                        ValidationExpression = dataType.ValidationExpression
                    }).ToList();
                
            foreach (var modifiedItem in modifiedItems)
            {
                model.Items.Add(modifiedItem);
            }

            return model;
        }
    }
}
