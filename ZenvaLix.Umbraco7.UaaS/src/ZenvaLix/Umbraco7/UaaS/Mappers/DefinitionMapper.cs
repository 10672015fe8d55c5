/*
 * Packs a definition found by Guid into an item that carries its fields, the Guids of its parent
 * definitions, and dependencies on the data types and parents it relies on. MapToItem accepts only
 * definitions that are not built in and passes them to MapDefinitionToItem. That method maps the
 * fields with their descriptions and then calls AddDependencies on the finished item. An exception
 * anywhere in this chain is caught in MapToItem and returned as null.
 */
using System;
using System.Linq;
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Mappers
{
    public class DefinitionMapper : IMapper
    {
        public Item MapToItem(ItemIdentifier itemIdentifier)
        {
            try
            {
                // A malformed id makes Guid.Parse throw, and the catch block then returns null.
                var id = Guid.Parse(itemIdentifier.Id);
                // Built-in definitions are never packed; they return null, like an unknown Guid.
                Definition definition = Definition.FirstOrDefault(x => x.Guid == id && !x.BuiltIn);
                if (definition == null)
                {
                    return null;
                }
                return MapDefinitionToItem(definition);
            }
            catch
            {
                return null;
            }
        }

        private DefinitionItem MapDefinitionToItem(Definition definition)
        {
            // Name and DefinitionName both take the definition's Name. DefinitionTypeId is read
            // through the DefinitionType navigation, so an exception there is also caught in
            // MapToItem.
            var result = new DefinitionItem
            {
                Guid = definition.Guid,
                Name = definition.Name,
                DefinitionName = definition.Name,
                Deleted = definition.Deleted,
                Description = definition.Description,
                SortOrder = definition.SortOrder,
                CreatedOn = definition.CreatedOn,
                CreatedBy = definition.CreatedBy,
                ModifiedOn = definition.ModifiedOn,
                ModifiedBy = definition.ModifiedBy,
                DefinitionTypeId = definition.DefinitionType.DefinitionTypeId,
            };
            // ParentDefinitions is filled only when relations exist. Fields is always assigned
            // below, as an empty list when the definition has no fields.
            if (definition.DefinitionRelations.Any())
            {
                result.ParentDefinitions =
                    definition.DefinitionRelations.Select(
                        x => x.ParentDefinition.Guid).ToList();
            }
            result.Fields = definition.DefinitionFields.Select(MapDefinitionFieldToItem).ToList();
            AddDependencies(result, definition);
            return result;
        }

        private void AddDependencies(DefinitionItem result, Definition definition)
        {
            // Distinct removes repeated data types, using DataType's equality, before built-in
            // ones are dropped. For example, three fields spread over two custom types add two
            // data type dependencies.
            var dataTypes = definition.DefinitionFields.Select(x => x.DataType).Distinct().Where(x=>!x.BuiltIn);
            foreach (DataType item in dataTypes)
            {
                // Each dependency is labelled with a type prefix plus the Guid, points at the data
                // type provider id, and has ForceHashCheck set.
                result.Dependencies.Add(new Dependency("zenvaLix_DataType: " + item.Guid, item.Guid.ToString(), ItemProviderIds.ItemProviderDataTypeId) { ForceHashCheck = true });
            }
            // Every parent definition becomes a dependency on the definition provider; unlike data
            // types, no built-in filter is applied here.
            var definitions = definition.DefinitionRelations.Select(x => x.ParentDefinition);
            foreach (Definition defitem in definitions)
            {
                result.Dependencies.Add(new Dependency("zenvaLix_Definition: " + defitem.Guid, defitem.Guid.ToString(), ItemProviderIds.ItemProviderDefinitionId) { ForceHashCheck = true });
            }
        }

        private DefinitionFieldItem MapDefinitionFieldToItem(DefinitionField field)
        {
            // DataTypeGuid is read through the field's DataType, and every field description is
            // mapped one for one.
            var definitionFieldItem = new DefinitionFieldItem
            {
                Name = field.Name,
                DisplayOnSite = field.DisplayOnSite,
                Multilingual = field.Multilingual,
                RenderInEditor = field.RenderInEditor,
                Searchable = field.Searchable,
                Deleted = field.Deleted,
                SortOrder = field.SortOrder,

                Guid = field.Guid,
                DataTypeGuid = field.DataType.Guid,
                Descriptions = field.DefinitionFieldDescriptions.Select(MapDefinitionFieldDescriptionToItem).ToList()
            };

            return definitionFieldItem;
        }

        private DefinitionFieldDescriptionItem MapDefinitionFieldDescriptionToItem(DefinitionFieldDescription description)
        {
            DefinitionFieldDescriptionItem definitionFieldDescriptionItem =
                new DefinitionFieldDescriptionItem
                {
                    CultureCode = description.CultureCode,
                    Description = description.Description,
                    DisplayName = description.DisplayName
                };
            return definitionFieldDescriptionItem;
        }
    }
}
