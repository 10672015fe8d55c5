/*
 * Loads every definition of one named definition type with its fields, localized to one culture
 * code, and adds the fields each definition inherits through parent relations. Execute registers
 * cacheable NHibernate future queries on the session for definitions, non-deleted fields sorted by
 * sort order, and definition-to-parent relations. It then reads the enum values of the data types
 * whose fields use a selector editor. The fields get their options and a fallback label, and each
 * definition finally collects its own fields plus those of its ancestors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
    public class EntityDefinitionsAndDefinitionFieldsQuery : NHibernateQueryBase<EntityDefinitionsAndDefinitionFieldsQueryArgs, EntityDefinitionsAndDefinitionFieldsQueryResult>
    {
        /// <summary>
        /// The order matters here: the options and labels are set on the fields before the fields
        /// are grouped under each definition, and the enum query needs the selector data type guids
        /// taken from the fields that were already read.
        /// </summary>
        public override EntityDefinitionsAndDefinitionFieldsQueryResult Execute(EntityDefinitionsAndDefinitionFieldsQueryArgs args)
        {
            // Only the guid, name and id are projected here. The id is used to match relation
            // rows, and DefinitionFields is filled only in the final projection.
            var definitions =
                SessionProvider.GetSession().Query<Definition>().WithOptions(query => query.SetCacheable(true))
                    .Where(definition => definition.DefinitionType.Name == args.DefinitionTypeName)
                    .Select(definition => new EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                    {
                        DefinitionGuid = definition.Guid,
                        DefinitionName = definition.Name,
                        DefinitionId = definition.DefinitionId
                    }).ToFuture();
            
            // A missing description becomes an empty string, but Label stays null when there is no
            // entry for the culture; the decorate step replaces it later. Editor is the value of
            // the data type property whose field is named "Editor" if the data type has any
            // properties, otherwise the data type's DefinitionName. Required is the inverse of
            // Nullable.
            var definitionFields = SessionProvider.GetSession().Query<DefinitionField>().WithOptions(query => query.SetCacheable(true))
                    .Where(definitionField => !definitionField.Deleted).OrderBy(definitionField => definitionField.SortOrder).Select(
                        definitionField => new EntityDefinitionsAndDefinitionFieldsQueryResult.DefinitionField
                        {
                            DefinitionGuid = definitionField.Definition.Guid,
                            Name = definitionField.Name,
                            Description =
                                definitionField.DefinitionFieldDescriptions.Where(
                                    description => description.CultureCode == args.CultureCode)
                                    .Select(description => description.Description)
                                    .FirstOrDefault() ?? "",
                            Label =
                                definitionField.DefinitionFieldDescriptions.Where(
                                    definitionFieldDescription => definitionFieldDescription.CultureCode == args.CultureCode)
                                    .Select(definitionFieldDescription => definitionFieldDescription.DisplayName)
                                    .FirstOrDefault(),
                            Multilingual = definitionField.Multilingual,
                            Editor =
                                (definitionField.DataType.Properties.Any())
                                    ? definitionField.DataType.Properties.Where(
                                        dataTypeProperty => dataTypeProperty.DefinitionField.Name == "Editor")
                                        .Select(dataTypeProperty => dataTypeProperty.Value)
                                        .FirstOrDefault()
                                    : definitionField.DataType.DefinitionName,
                            Required = !definitionField.DataType.Nullable,
                            ValidationExpression = definitionField.DataType.ValidationExpression,
                            DefinitionFieldGuid = definitionField.Guid,
                            DataTypeGuid = definitionField.DataType.Guid
                        }).ToFuture();
            
            // ToLookup reads the results at once, so the futures registered so far run now. The
            // lookup is keyed by the child DefinitionId. Each value is the parent's Item, searched
            // only among the definitions of the requested type.
            var definitionRelations = SessionProvider.GetSession().Query<DefinitionRelation>().WithOptions(queryOptions => queryOptions.SetCacheable(true)).Select(
                definitionRelation => new
                {
                    DefinitionId = definitionRelation.Definition.DefinitionId,
                    ParentDefinitionId = definitionRelation.ParentDefinition.DefinitionId
                }).ToFuture().ToLookup(x => x.DefinitionId, x => definitions.FirstOrDefault(definition => definition.DefinitionId == x.ParentDefinitionId));

                
            // Runs in memory over the loaded fields. Distinct keeps each data type guid once in
            // the Contains filter below.
            var dataTypeGuids = definitionFields.Where(
                (EntityDefinitionsAndDefinitionFieldsQueryResult.DefinitionField definitionField) =>
                {
                    return IsSelectorEditor(definitionField.Editor); 
                }).Select(x => x.DataTypeGuid).Distinct().ToList(); 
            
            // An enum value without a display name in the requested culture is labeled with its
            // raw Value.
            var dataTypeEnumQueryResult = SessionProvider.GetSession().Query<DataTypeEnum>().WithOptions(query => query.SetCacheable(true)).Where(
                dataTypeEnum => dataTypeGuids.Contains(dataTypeEnum.DataType.Guid)).Select(
                    dataTypeEnum => new DataTypeEnumQueryResultItem
                    {
                        DataTypeGuid = dataTypeEnum.DataType.Guid,
                        Label =
                            dataTypeEnum.DataTypeEnumDescriptions.Where(
                                dataTypeEnumDescription => dataTypeEnumDescription.CultureCode == args.CultureCode)
                                .Select(dataTypeEnumDescription => dataTypeEnumDescription.DisplayName)
                                .FirstOrDefault() ?? dataTypeEnum.Value,
                        Guid = dataTypeEnum.Guid
                        
                    }).ToFuture();
            
            // Sets Options and Label on each loaded field.
            DecorateDefinitionFieldWithOptions(definitionFields,dataTypeEnumQueryResult);

            return new EntityDefinitionsAndDefinitionFieldsQueryResult()
                {
                    Items = definitions.Select(definition => new EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                    {
                        DefinitionGuid = definition.DefinitionGuid,
                        DefinitionName = definition.DefinitionName,
                        DefinitionFields =
                            GetDefinitionFields(definitionFields, definition, definitionRelations).ToList()
                    }).ToList(),
                };
        }

        /// <summary>
        /// Options is a deferred Where/Select over the enum results, so it is evaluated each time
        /// it is enumerated. A Label that is null, empty or whitespace falls back to the field's
        /// Name.
        /// </summary>
        protected virtual void DecorateDefinitionFieldWithOptions(IFutureEnumerable<EntityDefinitionsAndDefinitionFieldsQueryResult.DefinitionField> definitionFields, IFutureEnumerable<DataTypeEnumQueryResultItem> dataTypeEnumQueryResult)
        {
            foreach (var definitionField in definitionFields)
            {
                definitionField.Options =
                    dataTypeEnumQueryResult.Where(dataTypeEnum => dataTypeEnum.DataTypeGuid == definitionField.DataTypeGuid).Select(dataTypeEnum => new EntityDefinitionsAndDefinitionFieldsQueryResult.Option{ Guid = dataTypeEnum.Guid, Label = dataTypeEnum.Label });
                
                definitionField.Label = !string.IsNullOrWhiteSpace(definitionField.Label) ? definitionField.Label : definitionField.Name;
            }
            
        }

        /// <summary>
        /// Recursive: the definition's own fields, unioned with the fields returned for each of its
        /// parents. For C whose parent is B whose parent is A, the result is C's fields, then B's,
        /// then A's. A definition with no key in the lookup gets an empty sequence, so the
        /// recursion stops there. Union and Distinct drop repeats by the default equality of the
        /// field objects.
        /// </summary>
        protected virtual IEnumerable<EntityDefinitionsAndDefinitionFieldsQueryResult.DefinitionField> GetDefinitionFields(IFutureEnumerable<EntityDefinitionsAndDefinitionFieldsQueryResult.DefinitionField> definitionFields,EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, ILookup<int, EntityDefinitionsAndDefinitionFieldsQueryResult.Item> definitionRelations)
        {
            return definitionFields.Where(definitionField => definitionField.DefinitionGuid == definition.DefinitionGuid).Union(definitionRelations[definition.DefinitionId].SelectMany(parentDefinition => GetDefinitionFields(definitionFields, parentDefinition, definitionRelations))).Distinct();
        }

        protected virtual bool IsSelectorEditor(string editor)
        {
            // Membership in the selector editor list ignores case, so "Dropdown" and "DROPDOWN"
            // count as the same editor.
            return Constants.Editors.SelectorEditors.Contains(editor, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A flat row for one enum value: the data type it belongs to, its guid and its localized
        /// label. DecorateDefinitionFieldWithOptions turns these rows into options.
        /// </summary>
        public class DataTypeEnumQueryResultItem
        {
            public Guid DataTypeGuid { get; set; }
            public string Label { get; set; }
            public Guid Guid { get; set; }
        }
        
    }
}
