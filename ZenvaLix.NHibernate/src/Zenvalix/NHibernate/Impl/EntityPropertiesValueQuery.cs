/*
 * Reads the stored property values of any entity, matched by entity guid, for one definition and
 * culture, and shapes them through the injected definition-fields query. Execute calls
 * GetPropertyValues with the request culture for filtering and the localization context culture as
 * the user culture. It then copies each returned item and the Properties unchanged into its own
 * result type.
 */
using System;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.NHibernate.Impl
{
    public class EntityPropertiesValueQuery : NHibernateQueryBase<EntityPropertiesValueQueryArgs, EntityPropertiesValueQueryResult>
    {
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }

        [Mandatory]
        public IQuery<DefinitionFieldsQueryArgs, DefinitionFieldsQueryResult> DefinitionFieldsQuery { get; set; }

        public override EntityPropertiesValueQueryResult Execute(EntityPropertiesValueQueryArgs args)
        {
            var definitionFieldsQueryResult = GetPropertyValues(args.EntityGuid, args.DefinitionGuid, args.CultureCode,
                                    LocalizationContext.CurrentCultureCode, args.Marker, args.PageSize);

            return new EntityPropertiesValueQueryResult
            {
                Items = definitionFieldsQueryResult.Items.Select(x => new EntityPropertiesValueQueryResult.Item
                {

                    DisplayName = x.DisplayName,
                    DefinitionFieldGuid = x.DefinitionFieldGuid,
                    Value = x.Value,
                    Required = x.Required,
                    ValidationExpression = x.ValidationExpression,
                    DataTypeGuid = x.DataTypeGuid,
                    Multilingual = x.Multilingual
                }).ToList(),
                Properties = definitionFieldsQueryResult.Properties
            };
        }

        public virtual DefinitionFieldsQueryResult GetPropertyValues(Guid entityGuid, Guid definitionGuid,
                                                                     string cultureCode, string userCultureCode,
                                                                     Guid? marker, int pageSize)
        {
            // Values come from EntityProperty rows keyed by EntityId, so nothing here checks that
            // the owning entity exists or is not deleted. Deleted fields are excluded,
            // multilingual fields need a matching culture code, and other fields need a null one.
            // Sorting by SortOrder with DefinitionFieldId as tie-breaker gives a stable order, so
            // Take keeps the first pageSize rows in that order.
            var values = SessionProvider.GetSession().Query<EntityProperty>()
                .Cacheable()
                .Where(x => x.EntityId == entityGuid && 
                    x.DefinitionField.Definition.Guid == definitionGuid && 
                    !x.DefinitionField.Deleted &&
            (x.DefinitionField.Multilingual && x.CultureCode == cultureCode || !x.DefinitionField.Multilingual && x.CultureCode == null))
                .OrderBy(cp => cp.DefinitionField.SortOrder)
                .ThenBy(cp => cp.DefinitionField.DefinitionFieldId)
                .Take(pageSize)
                .Select(x => new EntityPropertiesQueryResult.Item
                {
                    DefinitionFieldGuid = x.DefinitionField.Guid,
                    Value = x.Value
                })
                .ToList()
                .ToLookup(cp => cp.DefinitionFieldGuid);

            var query = DefinitionFieldsQuery;
            // The lookup keyed by field guid goes in as PropertyValues together with marker and
            // pageSize. The pageSize limit has already been applied once to the rows read above.
            return query.Execute(new DefinitionFieldsQueryArgs { DefinitionGuid = definitionGuid, 
            Marker = marker, PageSize = pageSize, PropertyValues = values, UserCultureCode = userCultureCode });
        }
    }
}
