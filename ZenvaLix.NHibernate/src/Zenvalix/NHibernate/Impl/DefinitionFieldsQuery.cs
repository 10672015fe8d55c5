/*
 * Builds one page of definition fields that apply to a given definition, including fields
 * inherited through parent definitions, with texts localized to the user's culture. Non-deleted
 * fields are ordered by SortOrder, then DefinitionFieldId, and projected to result items. A second
 * query maps every definition to its direct parent Guids and its own field Guids. Both queries are
 * NHibernate futures, so they go to the database together when the definitions dictionary is
 * built. The page is then filtered in memory by walking the inheritance graph, and each item gets
 * its value from the supplied property values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Transactions;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl 
{
    public class DefinitionFieldsQuery : NHibernateQueryBase<DefinitionFieldsQueryArgs, DefinitionFieldsQueryResult>
    {
        public override DefinitionFieldsQueryResult Execute(DefinitionFieldsQueryArgs args)
        {
            // The SortOrder then DefinitionFieldId ordering gives every field a unique position,
            // which the marker comparison below depends on.
            var firstBatch = SessionProvider.GetSession()
                                   .Query<DefinitionField>().WithOptions(x => x.SetCacheable(true))
                                   .Where(x => !x.Deleted)
                                   .OrderBy(cp => cp.SortOrder).ThenBy(cp => cp.DefinitionFieldId)
                                   .Take(args.PageSize);

            // Marker is the Guid of a field, and only fields that come after it in that ordering
            // are kept; for example, a marker at SortOrder 2, Id 10 keeps (2, 11) and (3, 1) but
            // not (2, 10) or (1, 50). First throws when no field has that Guid.
            if (args.Marker.HasValue)
            {
                var markedEntity = SessionProvider.GetSession()
                                      .Query<DefinitionField>().WithOptions(x => x.SetCacheable(true))
                                      .Where(field => field.Guid == args.Marker).Select(field => new { field.SortOrder, field.DefinitionFieldId }).First();

                firstBatch = firstBatch.Where(cp => cp.SortOrder > markedEntity.SortOrder
                    || (cp.SortOrder == markedEntity.SortOrder && cp.DefinitionFieldId > markedEntity.DefinitionFieldId));
            }

             // When there is no description row for the user's culture, DisplayName falls back to
             // Name and Description to an empty string. Required is the inverse of the data type's
             // Nullable flag.
             var firstBatchSet = firstBatch
                .Select(x => new DefinitionFieldsQueryResult.Item()
                {
                    DisplayName = x.DefinitionFieldDescriptions.Where(definitionFieldDescription => definitionFieldDescription.CultureCode == args.UserCultureCode)
                                        .Select(y => y.DisplayName).FirstOrDefault() ?? x.Name,
                    Description = x.DefinitionFieldDescriptions.Where(definitionFieldDescription => definitionFieldDescription.CultureCode == args.UserCultureCode)
                                        .Select(y => y.Description).FirstOrDefault() ?? "",
                    Required = !x.DataType.Nullable,
                    ValidationExpression = x.DataType.ValidationExpression,
                    DefinitionFieldGuid = x.Guid,
                    DataTypeGuid = x.DataType.Guid,
                    Multilingual = x.Multilingual
                }).ToFuture();

            // Enumerating this future through ToDictionary runs it in the same batch as
            // firstBatchSet. ToDictionary throws if two rows share a definition Guid.
            var definitions =
				SessionProvider.GetSession().Query<Definition>().WithOptions(queryOptions => queryOptions.SetCacheable(true))
                    .Select(definition => new
                    {
                        DefinitionGuid = definition.Guid,
                        ParentDefinitionGuids = definition.DefinitionRelations.Select(relation => relation.ParentDefinition.Guid),
                        DefinitionFieldGuids = definition.DefinitionFields.Select(definitionField => definitionField.Guid)
                    }).ToFuture().ToDictionary(
                                                x => x.DefinitionGuid, 
                                                x => new DefinitionRelations() { 
                                                    ParentDefinitionGuids = x.ParentDefinitionGuids,
                                                    DefinitionFieldGuids = x.DefinitionFieldGuids
                                                });

            var result = new DefinitionFieldsQueryResult();
            // The hierarchy filter runs in memory after paging, so a page can hold fewer than
            // PageSize items. Value stays null when PropertyValues is null; otherwise it is the
            // first value stored under the field's Guid.
            var items = firstBatchSet.Where((definitionField) => ContainedInDefinitionInheritanceHierarchy(definitionField, definitions, args.DefinitionGuid))
                .Select(x => new DefinitionFieldsQueryResult.Item()
                {
                    DisplayName = x.DisplayName,
                    Description = x.Description,
                    DefinitionFieldGuid = x.DefinitionFieldGuid,
                    Required = x.Required,
                    ValidationExpression = x.ValidationExpression,
                    DataTypeGuid = x.DataTypeGuid,
                    Multilingual = x.Multilingual,
                    Value = args.PropertyValues == null ? null : args.PropertyValues[x.DefinitionFieldGuid].Select(value => value.Value).FirstOrDefault()
                });

            result.Items = items.ToList();

            return result;
        }

        /// <summary>
        /// Depth-first search that returns true when the definition owns the field directly or any
        /// ancestor does, recursing through each parent Guid. The dictionary indexer throws when a
        /// Guid, including the starting definitionGuid, has no entry.
        /// </summary>
        protected virtual bool ContainedInDefinitionInheritanceHierarchy(DefinitionFieldsQueryResult.Item definitionField, Dictionary<Guid, DefinitionRelations> definitionRelations, Guid definitionGuid)
        {
            var definition = definitionRelations[definitionGuid];
            return definition.DefinitionFieldGuids.Contains(definitionField.DefinitionFieldGuid)
                || definition.ParentDefinitionGuids.Any((parentDefinition) => ContainedInDefinitionInheritanceHierarchy(definitionField, definitionRelations, parentDefinition));
        }

        /// <summary>
        /// Adjacency data for one definition: its direct parent definitions and the fields it owns
        /// directly.
        /// </summary>
        public class DefinitionRelations
        {
            public IEnumerable<Guid> ParentDefinitionGuids { get; set; }
            public IEnumerable<Guid> DefinitionFieldGuids { get; set; }
        }
    }
}
