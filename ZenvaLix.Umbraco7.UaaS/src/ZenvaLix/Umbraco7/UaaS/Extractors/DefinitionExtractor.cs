/*
 * Writes an incoming DefinitionItem into the stored Definition entities. The Definition is found
 * by Guid or created with that Guid, its own fields are copied, and then its parent relations and
 * its fields are reconciled against the item before Save. Parents and field data types are
 * resolved by Guid against entities already in the store. DataType items therefore need extracting
 * before the definitions that use them, and parent definitions before their children if those
 * relations are to be created.
 */
using ZenvaLix.Umbraco7.UaaS.Items;

namespace ZenvaLix.Umbraco7.UaaS.Extractors
{
    using Umbraco.Courier.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenvaLix.EntitiesV2;

    [Serializable]
    public class DefinitionExtractor : IExtractor
    {
        /// <summary>
        /// Non-DefinitionItem input is returned unchanged, and the same instance is returned in
        /// both cases.
        /// </summary>
        public Item Extract(Item item)
        {
            if (item is DefinitionItem definitionItem)
            {
                ExtractToDefinition(definitionItem);
            }

            return item;
        }

       protected virtual void ExtractToDefinition(DefinitionItem item)
        {
            var definition = Definition.FirstOrDefault(x => x.Guid == item.Guid) ?? new Definition{ Guid = item.Guid };

            UpdateDefinitionFromItem(definition, item);

            definition.Save();
        }

        protected virtual void UpdateDefinitionFromItem(Definition definition, DefinitionItem item)
        {
            definition.Name = item.DefinitionName;
            definition.Deleted = item.Deleted;
            definition.Description = item.Description;
            definition.SortOrder = item.SortOrder;
            definition.CreatedOn = item.CreatedOn;
            definition.CreatedBy = item.CreatedBy;
            definition.ModifiedOn = item.ModifiedOn;
            definition.ModifiedBy = item.ModifiedBy;
            // The definition type is looked up by its id on every run, replacing whatever was
            // stored before.
            definition.DefinitionType = DefinitionType.Get(item.DefinitionTypeId);

            // Parent relations are reconciled before fields, and both finish before Save in
            // ExtractToDefinition.
            ExtractParentDefinitions(definition, item);
            ExtractDefinitionFields(definition, item);
        }

        protected virtual void ExtractParentDefinitions(Definition definition, DefinitionItem item)
        {
            // Relations are compared by the parent's Guid. Example: stored parents P1 and P2 with
            // item parents P2 and P3 give toRemove P1 and toAdd P3, and the P2 relation is left
            // untouched.
            var currentParentDefinitionGuids = definition.DefinitionRelations.Select(x => x.ParentDefinition.Guid).ToList();

            var toAdd = item.ParentDefinitions.Except(currentParentDefinitionGuids).ToList();
            var toRemove = currentParentDefinitionGuids.Except(item.ParentDefinitions).ToList();

            foreach (var guid in toRemove)
            {
                var guid1 = guid;
                // Single throws if no relation matches this parent or if more than one does, so a
                // duplicated parent relation stops the extraction.
                var relation = definition.DefinitionRelations.Single(x => x.ParentDefinition.Guid == guid1);
                definition.DefinitionRelations.Remove(relation);
            }

            // Each new parent is looked up by Guid in the target store; a parent not present there
            // yet is skipped.
            foreach (var parentDefinition in toAdd.Select(guid => Definition.FirstOrDefault(x => x.Guid == guid)).Where(x => x != null))
            {
                definition.DefinitionRelations.Add(new DefinitionRelation
                {
                    ParentDefinition = parentDefinition,
                    Definition = definition
                });
            }
        }

        protected virtual void ExtractDefinitionFields(Definition definition, DefinitionItem item)
        {
            var currentDefinitionGuids = definition.DefinitionFields.Select(x => x.Guid).ToList();
            var newDefinitionFieldGuids = item.Fields.Select(x => x.Guid).ToList();

            // Guids are snapshotted with ToList before the loop, so removing fields does not
            // disturb the enumeration.
            var toDelete = currentDefinitionGuids.Except(newDefinitionFieldGuids).ToList();

            foreach (var guid in toDelete)
            {
                var field = definition.DefinitionFields.First(x => x.Guid == guid);
                // A field missing from the item is flagged Deleted as well as removed from the
                // definition's collection.
                field.Deleted = true;
                definition.DefinitionFields.Remove(field);
            }

            foreach (var fieldItem in item.Fields)
            {
                // Item fields are matched by Guid. Unmatched ones are created through
                // AddDefinitionField and then filled in exactly like existing ones, including
                // their Guid.
                var field = definition.DefinitionFields.FirstOrDefault(x => x.Guid == fieldItem.Guid);
                if (field == null)
                {
                    field = new DefinitionField();
                    definition.AddDefinitionField(field);
                }

                UpdateDefinitionFieldFromItem(field, fieldItem);
            }
        }

        protected virtual void UpdateDefinitionFieldFromItem(DefinitionField field, DefinitionFieldItem fieldItem)
        {
            field.Name = fieldItem.Name;
            field.DisplayOnSite = fieldItem.DisplayOnSite;
            field.Multilingual = fieldItem.Multilingual;
            field.RenderInEditor = fieldItem.RenderInEditor;
            field.Searchable = fieldItem.Searchable;
            field.Deleted = fieldItem.Deleted;
            field.SortOrder = fieldItem.SortOrder;
            field.Guid = fieldItem.Guid;

            // The field's data type must already exist in the store. If it does not, the exception
            // below names the missing guid and the field, and propagates out before
            // definition.Save is reached.
            field.DataType = DataType.FirstOrDefault(x => x.Guid == fieldItem.DataTypeGuid);

            if (field.DataType == null)
            {
                throw new Exception(string.Format("Missing DataType with guid:{0} for Definition field {1}",
                    fieldItem.DataTypeGuid, fieldItem.Name));
            }

            ExtractFieldDescriptions(field, fieldItem);
        }

        protected virtual void ExtractFieldDescriptions(DefinitionField field, DefinitionFieldItem fieldItem)
        {
            foreach (var fieldDescription in fieldItem.Descriptions)
            {
                // Descriptions are matched by CultureCode and only added or overwritten; stored
                // descriptions for other cultures are kept.
                var definitionFieldDescription =
                    field.DefinitionFieldDescriptions.FirstOrDefault(x => x.CultureCode == fieldDescription.CultureCode);

                if (definitionFieldDescription == null)
                {
                    definitionFieldDescription = new DefinitionFieldDescription();
                    field.AddDescription(definitionFieldDescription);
                }

                definitionFieldDescription.CultureCode = fieldDescription.CultureCode;
                definitionFieldDescription.Description = fieldDescription.Description;
                definitionFieldDescription.DisplayName = fieldDescription.DisplayName;
            }
        }
    }
}
