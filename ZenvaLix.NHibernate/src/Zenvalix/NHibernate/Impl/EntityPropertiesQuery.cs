/*
 * Loads an entity's stored property values and merges them onto the field definitions from a
 * separate definition-fields query, giving one result item per field with its display metadata and
 * value. The property rows are filtered by entity, non-deleted field and language access. They are
 * then ordered, capped at the page size and grouped by field Guid, so each definition can look up
 * its value.
 */
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
    public class EntityPropertiesQuery : NHibernateQueryBase<EntityPropertiesQueryArgs, EntityPropertiesQueryResult>
    {
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }
        [Mandatory]
        public IQuery<DefinitionFieldsQueryArgs, DefinitionFieldsQueryResult> DefinitionFieldsQuery { get; set; }
        [Mandatory]
        public ZenvaLix.Security.ISecurityService SecurityService { get; set; }


        public override EntityPropertiesQueryResult Execute(EntityPropertiesQueryArgs args)
        {
            var entityProperties = SessionProvider.GetSession().Query<EntityProperty>().WithOptions(x => x.SetCacheable(true)).Where(x => x.EntityId == args.EntityGuid && !x.DefinitionField.Deleted);

            // With permission for the requested culture, multilingual fields match rows of that
            // culture and other fields match rows with no culture; without it only
            // non-multilingual rows survive, so multilingual values come back null.
            if (SecurityService.HasLanguagePermission( args.CultureCode)) {
                entityProperties = entityProperties.Where(x => (x.DefinitionField.Multilingual && x.CultureCode == args.CultureCode) || (!x.DefinitionField.Multilingual && x.CultureCode == null));
            } else {
                entityProperties = entityProperties.Where(x => (x.DefinitionField.Multilingual == false && x.CultureCode == null));
            }

            // Ordering by sort order then field id makes Take pick a stable set of rows when more
            // than PageSize exist.
            var propertyValues = entityProperties
                .OrderBy(cp => cp.DefinitionField.SortOrder)
                .ThenBy(cp => cp.DefinitionField.DefinitionFieldId)
                .Take(args.PageSize)
                .Select(x => new EntityPropertiesQueryResult.Item
                {
                    DefinitionFieldGuid = x.DefinitionField.Guid,
                    Value = x.Value
                })
                .ToList()
                .ToLookup(cp => cp.DefinitionFieldGuid);


            // Display names follow the current user's culture, not args.CultureCode, which only
            // selects values.
            var fieldsResult = DefinitionFieldsQuery.Execute(new DefinitionFieldsQueryArgs{DefinitionGuid = args.DefinitionGuid, Marker = args.Marker, PageSize = args.PageSize, UserCultureCode = LocalizationContext.CurrentCultureCode});

            var properties = new EntityPropertiesQueryResult
            {
                Items = fieldsResult.Items.Select(x => new EntityPropertiesQueryResult.Item
                {
                    DisplayName = x.DisplayName,
                    DefinitionFieldGuid = x.DefinitionFieldGuid,
                    Value = propertyValues[x.DefinitionFieldGuid].FirstOrDefault()?.Value,
                    Required = x.Required,
                    ValidationExpression = x.ValidationExpression,
                    DataTypeGuid = x.DataTypeGuid,
                    Multilingual = x.Multilingual
                }).ToList(),
                Properties = fieldsResult.Properties
            };

            return properties;
        }
    }
}
