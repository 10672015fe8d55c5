/*
 * Writes a ProductDefinitionItem into a stored ProductDefinition. Extract returns any other item
 * unchanged. For a matching item it finds the definition by Guid or creates one, copies the scalar
 * values, reconciles parent relations and then fields, and saves last. Relations and fields are
 * matched by Guid set difference. Fields missing from the item are flagged deleted and removed,
 * and the rest are updated or added. Each field's descriptions are matched by culture code and
 * added or updated, never removed. A field whose DataType Guid has no match throws, so Save is not
 * reached.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Extractors
{
    public class ProductDefinitionExtractor : IExtractor
    {
        public Item Extract(Item item)
        {
            // A null item or any other Item type fails this cast and is returned as is, with no
            // database work.
            var definitionItem = item as ProductDefinitionItem;
            if (definitionItem != null)
            {
                this.ExtractToProductDefinition(definitionItem);
            }

            return item;
        }

        protected virtual void ExtractToProductDefinition(ProductDefinitionItem item)
        {
            // A new definition gets only its Guid here; every other value is filled in by
            // UpdateProductDefinitionFromItem before saving.
            var definition = ProductDefinition.FirstOrDefault(x => x.Guid == item.Guid) ?? new ProductDefinition
            {
                Guid = item.Guid,
            };

            this.UpdateProductDefinitionFromItem(definition, item);

            // Runs only after relations and fields are reconciled; an exception from a field's
            // DataType lookup stops the method before this call.
            definition.Save();
        }

        protected virtual void UpdateProductDefinitionFromItem(ProductDefinition definition, ProductDefinitionItem item)
        {
            definition.Name = item.DefinitionName;
            definition.Deleted = item.Deleted;
            definition.Description = item.Description;
            definition.SortOrder = item.SortOrder;
            definition.CreatedOn = item.CreatedOn;
            definition.CreatedBy = item.CreatedBy;
            definition.ModifiedOn = item.ModifiedOn;
            definition.ModifiedBy = item.ModifiedBy;

            this.ExtractParentProductDefinitions(definition, item);
            this.ExtractProductDefinitionFields(definition, item);
        }

        protected virtual void ExtractParentProductDefinitions(ProductDefinition definition, ProductDefinitionItem item)
        {
            // Example: existing parents {A, B} and item parents {B, C} give newGuids {C} and
            // guidsToDelete {A}, while B is left untouched.
            var existingGuids = definition.ProductDefinitionRelations.Select(x => x.ParentProductDefinition.Guid).ToList();

            // Except returns distinct values, so a Guid repeated in item.ParentDefinitions yields
            // at most one new relation.
            var newGuids = item.ParentDefinitions.Except(existingGuids).ToList();

            var guidsToDelete = existingGuids.Except(item.ParentDefinitions).ToList();

            // remove
            foreach (var guid in guidsToDelete)
            {
                // Expects exactly one relation per parent Guid, because Single throws when none or
                // several match.
                var itemToDelete = definition.ProductDefinitionRelations.Single(x => x.ParentProductDefinition.Guid == guid);
                definition.ProductDefinitionRelations.Remove(itemToDelete);
            }

            // add

            var newEntities = newGuids.Select(guid => ProductDefinition.FirstOrDefault(x => x.Guid == guid)).Where(x => x != null).ToList();
            // A parent Guid with no matching definition is skipped here and is not
            // added as a relation.
            foreach (var entity in newEntities)
            {
                // The relation points to both the parent and this definition, so it is stored when
                // the definition is saved.
                definition.ProductDefinitionRelations.Add(new ProductDefinitionRelation()
                {
                    ParentProductDefinition = entity,
                    ProductDefinition = definition
                });

            }
        }

        protected virtual void ExtractProductDefinitionFields(ProductDefinition definition, ProductDefinitionItem item)
        {
            // Example: stored fields {F1, F2} and item fields {F2, F3} remove F1, update F2 and
            // add F3.
            var existingGuids = definition.ProductDefinitionFields.Select(x => x.Guid).ToList();

            var newGuids = item.Fields.Select(x => x.Guid).ToList();

            var guidsToDelete = existingGuids.Except(newGuids).ToList();

            // Each Guid is resolved to its field entity first, so the collection is not changed
            // while it is being searched.
            var fieldsToDelete = guidsToDelete.Select(x =>
                definition.ProductDefinitionFields.First(y => y.Guid == x)).ToList();

            // delete
            foreach (var fieldToDelete in fieldsToDelete)
            {
                // The field is flagged deleted before it is taken out of the definition's
                // collection.
                fieldToDelete.Deleted = true;
                definition.ProductDefinitionFields.Remove(fieldToDelete);
            }

            foreach (var fieldItem in item.Fields)
            {
                // Removed fields are already gone, so only fields that remain or are new are
                // looked up here.
                var field = definition.ProductDefinitionFields.FirstOrDefault(x => x.Guid == fieldItem.Guid);

                if (field == null)
                {
                    field = new ProductDefinitionField();
                    // The new field is attached empty; its Guid and values, including its Guid,
                    // are set by UpdateProductDefinitionFieldFromItem.
                    definition.AddProductDefinitionField(field);
                }

                this.UpdateProductDefinitionFieldFromItem(field, fieldItem);
            }
        }

        protected virtual void UpdateProductDefinitionFieldFromItem(ProductDefinitionField field,
            ProductDefinitionFieldItem fieldItem)
        {
            field.Name = fieldItem.Name;
            field.DisplayOnSite = fieldItem.DisplayOnSite;
            field.IsVariantProperty = fieldItem.IsVariantProperty;
            field.Multilingual = fieldItem.Multilingual;
            field.RenderInEditor = fieldItem.RenderInEditor;
            field.Searchable = fieldItem.Searchable;
            field.Deleted = fieldItem.Deleted;
            field.SortOrder = fieldItem.SortOrder;
            field.Facet = fieldItem.Facet;
            field.Guid = fieldItem.Guid;
            // An unmatched DataTypeGuid leaves DataType null, which the next check turns into an
            // exception that aborts the whole extraction.
            field.DataType = DataType.FirstOrDefault(x => x.Guid == fieldItem.DataTypeGuid);

            if (field.DataType == null)
                throw new Exception($"Missing DataType with guid:{fieldItem.DataTypeGuid} for Definition field {fieldItem.Name}");

            this.ExtractFieldDescriptions(field, fieldItem);
        }

        protected virtual void ExtractFieldDescriptions(ProductDefinitionField field,
            ProductDefinitionFieldItem fieldItem)
        {
            // Descriptions are keyed by CultureCode; cultures present on the field but absent from
            // the item keep their existing values.
            foreach (var fieldDescription in fieldItem.Descriptions)
            {
                var description =
                    field.ProductDefinitionFieldDescriptions.FirstOrDefault(x => x.CultureCode == fieldDescription.CultureCode);

                if (description == null)
                {
                    description = new ProductDefinitionFieldDescription();
                    field.AddProductDefinitionFieldDescription(description);
                }

                // For a matched description this assigns the same culture code again; it matters
                // only for a newly added one.
                description.CultureCode = fieldDescription.CultureCode;
                description.Description = fieldDescription.Description;
                description.DisplayName = fieldDescription.DisplayName;
            }
        }
    }
}
