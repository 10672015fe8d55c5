/*
 * Returns the definition fields of a non-deleted category, each paired with the category's stored
 * value for that field, or null when the category is not found. Values come from one query that is
 * filtered by culture and language permission and grouped by field Guid. The fields themselves,
 * with the result's Properties, come from the injected DefinitionFieldsQuery. The two are joined
 * on DefinitionFieldGuid.
 */
using System;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
    public class CategoryPropertiesQuery : NHibernateQueryBase<CategoryPropertiesQueryArgs, CategoryPropertiesQueryResult>
    {
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }

        [Mandatory]
        public IQuery<DefinitionFieldsQueryArgs, DefinitionFieldsQueryResult> DefinitionFieldsQuery { get; set; }

        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        public override CategoryPropertiesQueryResult Execute(CategoryPropertiesQueryArgs args)
        {
            var category = SessionProvider.GetSession().Query<Category>().FirstOrDefault(x => x.Guid == args.EntityGuid && !x.Deleted);
            
            if (category == null)
            {
                return null;
            }

            // Properties whose definition field is deleted are excluded before any culture
            // filtering.
            var categoryPropertiesQuery = SessionProvider.GetSession().Query<CategoryProperty>().WithOptions(x => x.SetCacheable(true)).Where(x => x.Category.Guid == category.Guid && !x.DefinitionField.Deleted);

            // With permission, multilingual fields take the value for the requested culture and
            // other fields take their culture-neutral value (CultureCode null). Without
            // permission, only non-multilingual, culture-neutral values are read, so multilingual
            // fields end up with no value.
            if (SecurityService.HasLanguagePermission(args.CultureCode))
            {
                categoryPropertiesQuery = categoryPropertiesQuery
                    .Where(x =>
                        (x.DefinitionField.Multilingual && x.CultureCode == args.CultureCode) ||
                        (!x.DefinitionField.Multilingual && x.CultureCode == null));
            }
            else
            {
                categoryPropertiesQuery = categoryPropertiesQuery.Where(x => x.DefinitionField.Multilingual == false && x.CultureCode == null);
            }

            // Values are sorted by field SortOrder and then field id, and at most PageSize rows
            // are read. The lookup lets each field find its value, and a field with no row yields
            // an empty group instead of an error.
            var categoryProperties = categoryPropertiesQuery
                .OrderBy(cp => cp.DefinitionField.SortOrder)
                .ThenBy(cp => cp.DefinitionField.DefinitionFieldId)
                .Take(args.PageSize)
                .Select(x => new EntityPropertiesQueryResult.Item { Value = x.Value, DefinitionFieldGuid = x.DefinitionField.Guid })
                .ToList().ToLookup(cp => cp.DefinitionFieldGuid);

            // The field query receives the current user's culture from LocalizationContext, while
            // the values above were filtered by args.CultureCode.
            var categoryDefinitionFieldsResult = DefinitionFieldsQuery.Execute(
                new DefinitionFieldsQueryArgs
                {
                    DefinitionGuid = category.Definition.Guid,
                    Marker = args.Marker,
                    PageSize = args.PageSize,
                    UserCultureCode = LocalizationContext.CurrentCultureCode
                });
            
            // FirstOrDefault()?.Value leaves Value null for any field that has no matching stored
            // property.
            return new CategoryPropertiesQueryResult
            {
                Items = categoryDefinitionFieldsResult.Items.Select(x => new CategoryPropertiesQueryResult.Item
                {
                    DisplayName = x.DisplayName,
                    DefinitionFieldGuid = x.DefinitionFieldGuid,
                    Description = x.Description,
                    Value = categoryProperties[x.DefinitionFieldGuid].FirstOrDefault()?.Value,
                    Required = x.Required,
                    ValidationExpression = x.ValidationExpression,
                    DataTypeGuid = x.DataTypeGuid,
                    Multilingual = x.Multilingual
                }).ToList(),
                Properties = categoryDefinitionFieldsResult.Properties
            };
        }
    }
}
