/*
 * Builds a DefinitionItem for Courier from a stored, non-built-in definition found by the GUID in
 * an item identifier. It copies the scalar fields, the parent GUIDs and the fields with their
 * localized descriptions. It then records as dependencies, through the dependency factory, the
 * non-built-in data types the fields use and each parent definition. Any exception during lookup
 * or mapping returns null instead of propagating.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;
using ZenvaLix.Umbraco7.UaaS.Items;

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

		public Item PackAsItem(ItemIdentifier itemIdentifier)
		{
			try
			{
				var guid = Guid.Parse(itemIdentifier.Id);
				// The BuiltIn == false filter means built-in definitions are never packed and give
				// null.
				var definition = _definitionRepository.Select().FirstOrDefault(x => x.Guid == guid && x.BuiltIn == false);
				if (definition == null)
				{
					return null;
				}

				return MapDefinitionToItem(definition);
			}
			catch
			{
				// Parse failures and null navigation properties met while mapping both end here.
				return null;
			}
		}

		private DefinitionItem MapDefinitionToItem(Definition definition)
		{
			// DefinitionType must be loaded, because a null value throws here and PackAsItem then
			// returns null.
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

			if (definition.DefinitionRelations.Any())
			{
				// Only the parent GUIDs are stored on the item; the parent entities themselves
				// become dependencies in AddDependencies.
				result.ParentDefinitions = definition.DefinitionRelations.Select(x => x.ParentDefinition.Guid).ToList();
			}

			// Fields are always mapped, so a definition with no fields gets an empty list rather
			// than keeping the default.
			result.Fields = definition.DefinitionFields.Select(MapDefinitionFieldToItem).ToList();

			AddDependencies(result, definition);

			return result;
		}

		private void AddDependencies(DefinitionItem result, Definition definition)
		{
			// Distinct collapses repeats, so three fields that reference the same data type object
			// produce a single dependency, and built-in data types are filtered out after that.
			var dataTypes = definition.DefinitionFields.Select(x => x.DataType).Distinct().Where(x => x.BuiltIn == false).ToList();
			foreach (var dataType in dataTypes)
			{
				result.Dependencies.Add(_dependencyFactory.From(dataType));
			}
			// Parents are not passed through Distinct and are added in relation order.
			var parents = definition.DefinitionRelations.Select(x => x.ParentDefinition).ToList();
			foreach (var parentDefinition in parents)
			{
				result.Dependencies.Add(_dependencyFactory.From(parentDefinition));
			}
		}

		private DefinitionFieldItem MapDefinitionFieldToItem(DefinitionField field)
		{
			return new DefinitionFieldItem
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
		}

		private DefinitionFieldDescriptionItem MapDefinitionFieldDescriptionToItem(DefinitionFieldDescription description)
		{
			return new DefinitionFieldDescriptionItem
			{
				CultureCode = description.CultureCode,
				Description = description.Description,
				DisplayName = description.DisplayName
			};
		}
	}
}
