/*
 * Writes an incoming DefinitionItem into the stored Definition that has the same Guid, creates one
 * when none matches, and then saves it. The copy runs in a fixed order: scalar fields and the
 * definition type first, then parent links, then fields, and each field also takes its data type
 * and per-culture descriptions. Parents and data types are resolved by Guid from what is already
 * stored, so they must be extracted first. A missing parent is skipped, while a missing data type
 * throws and stops the save. Every stage after the public entry point is virtual, so a subclass
 * can replace a single step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Extractors
{
    public class DefinitionExtractor : IExtractor
    {
        /// <summary>
        ///     Extracts the specified item and returns the extracted item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Extracted item.</returns>
        public Item Extract(Item item)
        {
            if (item is DefinitionItem)
                ExtractToDefinition(item as DefinitionItem);
            return item;
        }

        protected virtual void ExtractToDefinition(DefinitionItem item)
        {
            var definition = Definition.FirstOrDefault(x => x.Guid == item.Guid);
            if (definition == null)
            {
                definition = new Definition();
                // Only a new definition needs its Guid set here, because UpdateDefinitionFromItem
                // does not copy it.
                definition.Guid = item.Guid;
            }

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
            // The definition type is resolved from the numeric id carried by the item rather than
            // copied as an object.
            definition.DefinitionType = DefinitionType.Get(item.DefinitionTypeId);

            // Parent definitions are looked up by Guid, so they need to exist here already, or
            // the link to them is skipped.
            ExtractParentDefinitions(definition, item);


            ExtractDefinitionFields(definition, item);
        }

        protected virtual void ExtractParentDefinitions(Definition definition, DefinitionItem item)
        {
            // Relations are compared by the parent's Guid. For example, stored parents P,Q and
            // item parents Q,R removes the P relation, adds R if R is stored, and leaves Q as it
            // is.
            List<Guid> existingParentGuids =
                definition.DefinitionRelations.Select(x => x.ParentDefinition.Guid).ToList();

            List<Guid> parentGuidsToAdd = item.ParentDefinitions.Except(existingParentGuids).ToList();

            var parentGuidsToDelete = existingParentGuids.Except(item.ParentDefinitions).ToList();

            foreach (var guid in parentGuidsToDelete)
            {
                // Copied to a local so the lambda below captures this iteration's value.
                var guid1 = guid;
                DefinitionRelation definitionRelationToDelete =
                    definition.DefinitionRelations.Single(x => x.ParentDefinition.Guid == guid1);

                definition.DefinitionRelations.Remove(definitionRelationToDelete);
            }

            foreach (Definition parentDefinition in parentGuidsToAdd.Select(guid => Definition.FirstOrDefault(x => x.Guid == guid)))
            {
                // A parent Guid with no stored Definition is dropped without error. Extracting
                // that parent later does not create the link; this definition has to be extracted
                // again.
                if (parentDefinition == null)
                    continue;

                DefinitionRelation definitionRelation = new DefinitionRelation
                {
                    ParentDefinition = parentDefinition,
                    Definition = definition
                };

                definition.DefinitionRelations.Add(definitionRelation);
            }
        }


        protected virtual void ExtractDefinitionFields(Definition definition, DefinitionItem item)
        {
            var existingFieldGuids = definition.DefinitionFields.Select(x => x.Guid).ToList();
            var fieldGuidsToAdd = item.Fields.Select(x => x.Guid).ToList();
            // Stored fields whose Guid is missing from the item are flagged Deleted and then
            // removed from the collection.
            var guidsToDelete = existingFieldGuids.Except(fieldGuidsToAdd).ToList();

            foreach (var guidToDelete in guidsToDelete)
            {
                DefinitionField definitionFieldToDelete =
                    definition.DefinitionFields.First(x => x.Guid == guidToDelete);

                definitionFieldToDelete.Deleted = true;
                definition.DefinitionFields.Remove(definitionFieldToDelete);
            }

            // Each incoming field is matched by Guid and updated. If no match exists, a new field
            // is created and attached through AddDefinitionField before its values are copied.
            foreach (var fieldItem in item.Fields)
            {
                DefinitionField field =
                    definition.DefinitionFields.FirstOrDefault(x => x.Guid == fieldItem.Guid);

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
            // A field must reference a stored DataType. When no DataType has this Guid, the
            // exception aborts the whole definition before Save, so DataType items have to be
            // extracted before any definitions that use them.
            field.DataType = DataType.FirstOrDefault(x => x.Guid == fieldItem.DataTypeGuid);

            if (field.DataType == null)
                throw new Exception(string.Format("Missing DataType with guid:{0} for Definition field {1}",
                    fieldItem.DataTypeGuid, fieldItem.Name));

            ExtractFieldDescriptions(field, fieldItem);
        }

        protected virtual void ExtractFieldDescriptions(DefinitionField field, DefinitionFieldItem fieldItem)
        {
            // The same rule as for enum descriptions applies: matched by culture code, added or
            // updated, never removed.
            foreach (var fieldDescription in fieldItem.Descriptions)
            {
                DefinitionFieldDescription definitionFieldDescription =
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
