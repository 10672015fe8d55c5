/*
 * Packs a product definition found by Guid into an item that carries its fields, the Guids of its
 * parent product definitions, and dependencies on custom data types and parents. MapToItem looks
 * up the definition and passes it to MapProductDefinitionToItem. That method maps the fields and
 * their descriptions, then adds dependencies. Any exception during lookup or mapping is caught and
 * turned into null.
 */
using System;
using System.Linq;
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Mappers
{
    public class ProductDefinitionMapper : IMapper
    {
        public Item MapToItem(ItemIdentifier itemIdentifier)
        {
            try
            {
                // A malformed id makes Guid.Parse throw, and the catch then returns null.
                var id = Guid.Parse(itemIdentifier.Id);
                // Unlike data types and definitions, there is no built-in filter here: any product
                // definition with this Guid is mapped.
                ProductDefinition definition = ProductDefinition.FirstOrDefault(x => x.Guid == id);
                if (definition == null)
                    {
                        return null;
                    }
                return MapProductDefinitionToItem(definition);
            }
            catch
            {
                return null;
            }
            
        }

        private ProductDefinitionItem MapProductDefinitionToItem(ProductDefinition definition)
        {
            // Name and DefinitionName both take the definition's Name.
            var result = new ProductDefinitionItem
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
            };
            // ParentDefinitions is assigned only when relations exist, while Fields below is
            // always assigned, even as an empty list.
            if (definition.ProductDefinitionRelations.Any())
            {
                result.ParentDefinitions =
                    definition.ProductDefinitionRelations.Select(
                        x => x.ParentProductDefinition.Guid).ToList();
            }
            result.Fields = definition.ProductDefinitionFields.Select(MapProductDefinitionFieldToItem).ToList();
            AddDependencies(result, definition);
            return result;
        }

        private void AddDependencies(ProductDefinitionItem result, ProductDefinition definition)
        {
            // Distinct removes repeated data types, using DataType's equality, and built-in types
            // are then skipped. For example, four fields sharing one custom type and one built-in
            // type add one data type dependency.
            var dataTypes = definition.ProductDefinitionFields.Select(x => x.DataType).Distinct().Where(x => !x.BuiltIn);
            foreach (DataType item in dataTypes)
            {
                result.Dependencies.Add(new Dependency("zenvaLix_DataType: " + item.Guid, item.Guid.ToString(), ItemProviderIds.ItemProviderDataTypeId) { ForceHashCheck = true });
            }
            // Each parent becomes a dependency on the product definition provider, with
            // ForceHashCheck set, and no built-in check is made.
            var definitions = definition.ProductDefinitionRelations.Select(x => x.ParentProductDefinition);
            foreach (ProductDefinition defitem in definitions)
            {
                result.Dependencies.Add(new Dependency("zenvaLix_ProductDefinition: " + defitem.Guid, defitem.Guid.ToString(), ItemProviderIds.ItemProviderProductDefinitionId) { ForceHashCheck = true });
            }
        }

        private ProductDefinitionFieldItem MapProductDefinitionFieldToItem(ProductDefinitionField field)
        {
            // Besides the fields shared with ordinary definition fields, this item also carries
            // IsVariantProperty and Facet, and DataTypeGuid is read through the field's DataType.
            var definitionFieldItem = new ProductDefinitionFieldItem
            {
                Name = field.Name,
                DisplayOnSite = field.DisplayOnSite,
                IsVariantProperty = field.IsVariantProperty, 
                Multilingual = field.Multilingual,
                RenderInEditor = field.RenderInEditor,
                Searchable = field.Searchable,
                Deleted = field.Deleted,
                SortOrder = field.SortOrder,
                Facet = field.Facet,

                Guid = field.Guid,
                DataTypeGuid = field.DataType.Guid,
                Descriptions = field.ProductDefinitionFieldDescriptions.Select(MapProductDefinitionFieldDescriptionToItem).ToList()
            };

            return definitionFieldItem;
        }

        /// <summary>
        /// Product definition field descriptions are mapped into the same
        /// DefinitionFieldDescriptionItem type that ordinary definition fields use.
        /// </summary>
        private DefinitionFieldDescriptionItem MapProductDefinitionFieldDescriptionToItem(ProductDefinitionFieldDescription description)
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
