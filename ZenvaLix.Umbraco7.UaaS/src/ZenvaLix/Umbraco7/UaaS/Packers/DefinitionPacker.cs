/*
 * Packs a stored, non-built-in definition, found by the Guid in a Courier item identifier, into a
 * DefinitionItem with its fields, parent links and dependencies. PackAsItem does the lookup and
 * turns a missing match or any failure into null. MapDefinitionToItem copies the scalar values,
 * fills Fields and ParentDefinitions, and then calls AddDependencies. AddDependencies asks the
 * injected dependency factory for one entry per distinct non-built-in field data type and one per
 * parent definition.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco7.UaaS.Items;
using System;
using System.Linq;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Packers
{
    public class DefinitionPacker : IPacker
    {
        private readonly IDependencyFactory _dependencyFactory;
        private readonly IRepository<Definition> _definitionRepository;

        public DefinitionPacker(IDependencyFactory dependencyFactory, IRepository<Definition> definitionRepository)
        {
            _dependencyFactory = dependencyFactory;
            _definitionRepository = definitionRepository;
        }

        /// <summary>
        /// A malformed id, a missing or built-in definition, or an exception thrown anywhere while
        /// mapping all return null.
        /// </summary>
        public Item PackAsItem(ItemIdentifier itemIdentifier)
        {
            try
            {
                var id = Guid.Parse(itemIdentifier.Id);
                var definition = _definitionRepository.Select().FirstOrDefault(x => x.Guid == id && !x.BuiltIn);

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
            // Name and DefinitionName are both filled from definition.Name, and DefinitionTypeId
            // is read through the DefinitionType navigation property.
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
                DefinitionTypeId = definition.DefinitionType.DefinitionTypeId
            };

            // ParentDefinitions holds the parents' Guids and is assigned only when relations
            // exist. Fields, by contrast, is always assigned, as an empty list when the definition
            // has no fields.
            if (definition.DefinitionRelations.Any())
            {
                result.ParentDefinitions = definition.DefinitionRelations.Select(x => x.ParentDefinition.Guid).ToList();
            }

            result.Fields = definition.DefinitionFields.Select(MapDefinitionFieldToItem).ToList();

            AddDependencies(result, definition);

            return result;
        }

        /// <summary>
        /// Appends dependencies in a fixed order: field data types first, then parent definitions.
        /// </summary>
        private void AddDependencies(DefinitionItem result, Definition definition)
        {
            // Distinct runs before the built-in filter. Three fields that share one data type give
            // a single dependency when they compare equal, and built-in data types give none.
            var dataTypes = definition.DefinitionFields.Select(x => x.DataType).Distinct().Where(x => !x.BuiltIn);

            foreach (var dataType in dataTypes)
            {
                result.Dependencies.Add(_dependencyFactory.From(dataType));
            }

            // Parents are added one per relation, with no built-in check and no de-duplication.
            var parentDefinitions = definition.DefinitionRelations.Select(x => x.ParentDefinition);

            foreach (var parentDefinition in parentDefinitions)
            {
                result.Dependencies.Add(_dependencyFactory.From(parentDefinition));
            }
        }

        private DefinitionFieldItem MapDefinitionFieldToItem(DefinitionField field)
        {
            // Each field carries only its data type's Guid; non-built-in data types are listed
            // separately as dependencies by AddDependencies.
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
