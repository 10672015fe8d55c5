/*
 * Writes a Courier ProductDefinitionItem back into the ZenvaLix entity store. Extract passes on
 * items of other types and sends product definition items on to ExtractToProductDefinition. That
 * method loads or creates the ProductDefinition with the same Guid and copies the header values.
 * It then syncs parent relations and fields by diffing Guids against the item and saves once at
 * the end. Entries missing from the item are removed, new ones are added, and existing ones are
 * updated in place. Field descriptions are only added or updated per culture code and are never
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;

namespace ZenvaLix.Umbraco7.UaaS.Extractors
{
    public class ProductDefinitionExtractor : IExtractor
    {
        /// <summary>
        /// Returns the same item it was given in every case, so it can be chained; items that are
        /// not ProductDefinitionItem pass through with no side effects.
        /// </summary>
        public Item Extract(Item item)
        {
            var productDefinitionItem = item as ProductDefinitionItem;
            if (productDefinitionItem != null)
            {
                ExtractToProductDefinition(productDefinitionItem);
            }

            return item;
        }

        /// <summary>
        /// Each step is virtual, so a subclass can replace one part of the mapping and keep the
        /// load, update, save order.
        /// </summary>
        protected virtual void ExtractToProductDefinition(ProductDefinitionItem item)
        {
            // Looking up by Guid makes this an upsert: extracting the same item twice updates the
            // same entity instead of creating a second one.
            var definition = ProductDefinition.FirstOrDefault(x => x.Guid == item.Guid) ?? new ProductDefinition { Guid = item.Guid };
            UpdateProductDefinitionFromItem(definition, item);

            // Save runs only after parents, fields and descriptions are all updated, so an
            // exception thrown during the update means this call never reaches it.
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

            ExtractParentProductDefinitions(definition, item);
            ExtractProductDefinitionFields(definition, item);
        }

        protected virtual void ExtractParentProductDefinitions(ProductDefinition definition, ProductDefinitionItem item)
        {
            // Example: stored parents {A, B} and item parents {B, C} give newParentIds {C} and
            // removedParents {A}, so the relation to B is left untouched.
            var currentParentIds = definition.ProductDefinitionRelations.Select(x => x.ParentProductDefinition.Guid).ToList();
            var newParentIds = item.ParentDefinitions.Except(currentParentIds).ToList();

            // remove parents that are no longer part of the parent definitions
            var removedParents = currentParentIds.Except(item.ParentDefinitions).ToList();
            foreach (var removedParent in removedParents)
            {
                var guid = removedParent;

                var relation = definition.ProductDefinitionRelations.Single(x => x.ParentProductDefinition.Guid == guid);
                definition.ProductDefinitionRelations.Remove(relation);
            }

            // add the new list of parents
            foreach (var parentDefinition in newParentIds.Select(guid => ProductDefinition.FirstOrDefault(x => x.Guid == guid)).Where(x => x != null))
            {
                // Parent Guids with no matching ProductDefinition are dropped by the Where filter
                // above, so a parent that has not been extracted yet is skipped rather than
                // raising an error.
                definition.ProductDefinitionRelations.Add(new ProductDefinitionRelation { ParentProductDefinition = parentDefinition, ProductDefinition = definition });
            }
        }

        protected virtual void ExtractProductDefinitionFields(ProductDefinition definition, ProductDefinitionItem item)
        {
            // Fields are diffed the same way as parents. A stored field whose Guid is absent from
            // item.Fields is flagged Deleted and detached. Fields present in the item are updated
            // in place, or created when missing.
            var currentFieldIds = definition.ProductDefinitionFields.Select(x => x.Guid).ToList();
            var newFieldIds = item.Fields.Select(x => x.Guid).ToList();
            var removedFieldIds = currentFieldIds.Except(newFieldIds).ToList();

            // mark removed fields to be deleted
            foreach (var field in removedFieldIds.Select(x => definition.ProductDefinitionFields.First(y => y.Guid == x)))
            {
                field.Deleted = true;
                definition.ProductDefinitionFields.Remove(field);
            }

            // update the fileds on the list from the item
            foreach (var fieldItem in item.Fields)
            {
                // A field that is not yet on the definition is created empty and attached first.
                // Its Guid is assigned afterwards in UpdateProductDefinitionFieldFromItem.
                var field = definition.ProductDefinitionFields.FirstOrDefault(x => x.Guid == fieldItem.Guid);

                if (field == null)
                {
                    field = new ProductDefinitionField();
                    definition.AddProductDefinitionField(field);
                }

                UpdateProductDefinitionFieldFromItem(field, fieldItem);
            }
        }

        /// <summary>
        /// Copies every flag from the item, including Deleted, so a field sent as deleted stays
        /// attached but marked.
        /// </summary>
        protected virtual void UpdateProductDefinitionFieldFromItem(ProductDefinitionField field, ProductDefinitionFieldItem fieldItem)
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
            field.DataType = DataType.FirstOrDefault(x => x.Guid == fieldItem.DataTypeGuid);

            // A data type Guid that is unknown on this side aborts the whole extraction with an
            // exception naming the Guid and the field.
            if (field.DataType == null)
                throw new Exception(string.Format("Missing DataType with guid:{0} for Definition field {1}", fieldItem.DataTypeGuid, fieldItem.Name));

            ExtractFieldDescriptions(field, fieldItem);
        }

        protected virtual void ExtractFieldDescriptions(ProductDefinitionField field, ProductDefinitionFieldItem fieldItem)
        {
            // Descriptions are matched by culture code. Cultures that exist on the field but are
            // absent from the item keep their current text.
            foreach (var fieldDescription in fieldItem.Descriptions)
            {
                var description = field
                    .ProductDefinitionFieldDescriptions
                    .FirstOrDefault(x => x.CultureCode == fieldDescription.CultureCode);

                if (description == null)
                {
                    description = new ProductDefinitionFieldDescription();
                    field.AddProductDefinitionFieldDescription(description);
                }

                description.CultureCode = fieldDescription.CultureCode;
                description.Description = fieldDescription.Description;
                description.DisplayName = fieldDescription.DisplayName;
            }
        }
    }
}
