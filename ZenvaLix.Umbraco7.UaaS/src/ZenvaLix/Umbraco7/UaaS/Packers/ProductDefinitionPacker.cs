/*
 * Packs a product definition, found by the Guid in a Courier item identifier, into a
 * ProductDefinitionItem with its fields, parent links and dependencies. Unlike the data type and
 * definition packers, the lookup has no built-in filter, so any product definition with a matching
 * Guid is packed. Mapping copies the scalar values and assigns parent Guids and fields.
 * AddDependencies then adds one dependency per distinct non-built-in field data type and one per
 * parent product definition. Field descriptions map to the same DefinitionFieldDescriptionItem
 * type that plain definitions use.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using System;
using System.Linq;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Packers
{
    public class ProductDefinitionPacker : IPacker
    {
        private readonly IDependencyFactory _dependencyFactory;
        private readonly IRepository<ProductDefinition> _productDefinitionRepository;

        public ProductDefinitionPacker(IDependencyFactory dependencyFactory, IRepository<ProductDefinition> productDefinitionRepository)
        {
            _dependencyFactory = dependencyFactory;
            _productDefinitionRepository = productDefinitionRepository;
        }

        /// <summary>
        /// An unknown Guid returns null, and so does any exception, including a malformed id or a
        /// failure while mapping.
        /// </summary>
        public Item PackAsItem(ItemIdentifier itemIdentifier)
        {
            try
            {
                var id = Guid.Parse(itemIdentifier.Id);
                var productDefinition = _productDefinitionRepository.Select().FirstOrDefault(x => x.Guid == id);

                if (productDefinition == null)
                {
                    return null;
                }

                return MapProductDefinitionToItem(productDefinition);
            }
            catch
            {
                return null;
            }
        }

        private ProductDefinitionItem MapProductDefinitionToItem(ProductDefinition definition)
        {
            // Name and DefinitionName are both filled from definition.Name; unlike plain
            // definitions, no definition type id is copied.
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
                ModifiedBy = definition.ModifiedBy
            };

            // ParentDefinitions is assigned only when relations exist, while Fields is always
            // assigned, possibly as an empty list.
            if (definition.ProductDefinitionRelations.Any())
            {
                result.ParentDefinitions = definition.ProductDefinitionRelations.Select(x => x.ParentProductDefinition.Guid).ToList();
            }

            result.Fields = definition.ProductDefinitionFields.Select(MapProductDefinitionFieldToItem).ToList();

            AddDependencies(result, definition);

            return result;
        }

        private void AddDependencies(ProductDefinitionItem result, ProductDefinition definition)
        {
            // Distinct is applied before the built-in filter. A data type shared by several
            // fields, when the instances compare equal, produces a single dependency, and built-in
            // data types produce none.
            var dataTypes = definition.ProductDefinitionFields.Select(x => x.DataType).Distinct().Where(x => !x.BuiltIn);

            foreach (var dataType in dataTypes)
            {
                result.Dependencies.Add(_dependencyFactory.From(dataType));
            }

            // Parents are added one dependency per relation, with no de-duplication and no
            // built-in check, after the data type dependencies.
            var parentDefinitions = definition.ProductDefinitionRelations.Select(x => x.ParentProductDefinition);

            foreach (var parentDefinition in parentDefinitions)
            {
                result.Dependencies.Add(_dependencyFactory.From(parentDefinition));
            }
        }

        private ProductDefinitionFieldItem MapProductDefinitionFieldToItem(ProductDefinitionField field)
        {
            // Besides the values a plain definition field has, IsVariantProperty and Facet are
            // copied. The data type is referenced only by its Guid.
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
        /// Returns the shared DefinitionFieldDescriptionItem type, so product definition fields and
        /// plain definition fields carry the same description item.
        /// </summary>
        private DefinitionFieldDescriptionItem MapProductDefinitionFieldDescriptionToItem(ProductDefinitionFieldDescription description)
        {
            var item = new DefinitionFieldDescriptionItem
            {
                CultureCode = description.CultureCode,
                Description = description.Description,
                DisplayName = description.DisplayName
            };
            return item;
        }
    }
}
