/*
 * Loads a non-deleted category by its guid and returns its property values laid out by the
 * category's definition, or null when no such category exists. Execute resolves the category and
 * then calls GetPropertyValues. GetPropertyValues reads the stored category property values for
 * one culture into a lookup keyed by definition field guid. It hands that lookup to the injected
 * definition-fields query, which builds the items. Execute then copies those items field by field
 * into the category result, together with Properties.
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
    public class CategoryEntityPropertiesQuery : NHibernateQueryBase<CategoryEntityPropertiesQueryArgs, CategoryEntityPropertiesQueryResult>
    {
        /// <summary>
        /// Supplies the current culture code, which is passed on as UserCultureCode. It is separate
        /// from args.CultureCode, which filters the stored values.
        /// </summary>
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }

        [Mandatory]
        public IQuery<DefinitionFieldsQueryArgs, DefinitionFieldsQueryResult> DefinitionFieldsQuery { get; set; }

        public override CategoryEntityPropertiesQueryResult Execute(CategoryEntityPropertiesQueryArgs args)
        {
            var category = SessionProvider.GetSession().Query<EntitiesV2.Category>().FirstOrDefault(x => x.Guid == args.EntityGuid
                                                                      && !x.Deleted);
            // A missing category and a deleted one both yield null rather than an empty result, so
            // callers must check for null.
            if (category == null)
            {
                return null;
            }
            var definitionFieldsQueryResult = GetPropertyValues(category.Guid, category.Definition.Guid, args.CultureCode,
                                                           LocalizationContext.CurrentCultureCode, args.Marker, args.PageSize);
            return new CategoryEntityPropertiesQueryResult
                   {
                       Items =
                           definitionFieldsQueryResult.Items.Select(
                               x => new CategoryEntityPropertiesQueryResult.Item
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
            // Multilingual fields only match rows stored under cultureCode, while other fields
            // only match rows whose culture is null. For example, with cultureCode "en-US" a
            // multilingual row saved as "de-DE" is dropped and a single-language row saved with a
            // null culture is kept. Ordering by SortOrder, then by DefinitionFieldId, fixes a
            // stable order before Take, so pageSize 0 yields no values.
            var values = SessionProvider.GetSession().Query<CategoryProperty>()
                .Cacheable()
                .Where(
                    x => x.Category.Guid == entityGuid && x.DefinitionField.Definition.Guid == definitionGuid
                            && !x.DefinitionField.Deleted &&
                        (x.DefinitionField.Multilingual && x.CultureCode == cultureCode || 
                        !x.DefinitionField.Multilingual && x.CultureCode == null)
                    )
                .OrderBy(cp => cp.DefinitionField.SortOrder)
                .ThenBy(cp => cp.DefinitionField.DefinitionFieldId)
                .Take(pageSize)
                .Select(x => new EntityPropertiesQueryResult.Item
                {

                    Value = x.Value,
                    DefinitionFieldGuid = x.DefinitionField.Guid
                })
                .ToList()
                .ToLookup(cp => cp.DefinitionFieldGuid);

            var query = DefinitionFieldsQuery;
            // The lookup groups rows by field guid, so several rows for one field stay together
            // and a field with no stored row maps to an empty group. Marker is not applied to the
            // values read above and is only forwarded here.
            return query.Execute(new DefinitionFieldsQueryArgs { DefinitionGuid = definitionGuid, Marker = marker, PageSize = pageSize, PropertyValues = values, UserCultureCode = userCultureCode });
        }
    }
}
