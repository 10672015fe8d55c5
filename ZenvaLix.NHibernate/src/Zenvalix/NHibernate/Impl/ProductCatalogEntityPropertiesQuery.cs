/*
 * Builds the property list of a non-deleted product catalog by delegating to the injected
 * entity-properties value query with the catalog's definition guid. Each item is copied unchanged,
 * including DataTypeGuid, Required, ValidationExpression and Multilingual.
 */
using System;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.NHibernate.Impl
{
    public class ProductCatalogEntityPropertiesQuery : NHibernateQueryBase<EntityPropertiesQueryArgs, EntityPropertiesQueryResult>
    {
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }

        [Mandatory]
        public IQuery<EntityPropertiesValueQueryArgs, EntityPropertiesValueQueryResult> EntityPropertiesValueQuery { get; set; }

        public override EntityPropertiesQueryResult Execute(EntityPropertiesQueryArgs args)
        {
            var queryResult = new EntityPropertiesQueryResult();
            var productCatalog = SessionProvider.GetSession().Query<EntitiesV2.ProductCatalog>().FirstOrDefault(x => x.Guid == args.EntityGuid && !x.Deleted);

            // A missing or deleted catalog returns null, whereas a catalog without a definition
            // returns an empty result, so callers can tell the two cases apart.
            if (productCatalog == null)
            {
                return null;
            }

            if (productCatalog.Definition == null)
            {
                return new EntityPropertiesQueryResult();
            }

            var values = EntityPropertiesValueQuery.Execute(new EntityPropertiesValueQueryArgs
            {
                EntityGuid = args.EntityGuid,
                DefinitionGuid = productCatalog.Definition.Guid,
                CultureCode = args.CultureCode,
                Marker = args.Marker,
                PageSize = args.PageSize

            }).Items;

            // Items are appended to the result created at the start, and the request culture,
            // marker and page size pass straight through to the value query.
            foreach (var value in values.Select(x => new EntityPropertiesQueryResult.Item
            {
                DefinitionFieldGuid = x.DefinitionFieldGuid,
                DisplayName = x.DisplayName,
                Value = x.Value,
                DataTypeGuid = x.DataTypeGuid,
                Required = x.Required,
                ValidationExpression = x.ValidationExpression,
                Multilingual = x.Multilingual

            }).ToList())
            {
                queryResult.Items.Add(value);
            }

            return queryResult;
        }
    }
}
