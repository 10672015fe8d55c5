/*
 * Builds a ProductDefinitionItem for Courier from a product definition found by the GUID in an
 * item identifier. It copies the scalar fields, the parent GUIDs and the fields with their
 * localized descriptions. It then registers as dependencies, through the dependency factory, the
 * non-built-in data types the fields use and each parent product definition. Lookup and mapping
 * errors are swallowed, and the method returns null.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;
using ZenvaLix.Umbraco7.UaaS.Items;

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

		public Item PackAsItem(ItemIdentifier itemIdentifier)
		{
			try
			{
				var guid = Guid.Parse(itemIdentifier.Id);
				// Unlike the other packers, this lookup has no BuiltIn filter, so any product
				// definition whose GUID matches is packed.
				var definition = _productDefinitionRepository.Select().FirstOrDefault(x => x.Guid == guid);
				if (definition == null)
				{
					return null;
				}

				return MapProductDefinitionToItem(definition);
			}
			catch
			{
				// A malformed id, a missing navigation property or any other exception all give
				// null here.
				return null;
			}
		}

		private ProductDefinitionItem MapProductDefinitionToItem(ProductDefinition definition)
		{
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

			if (definition.ProductDefinitionRelations.Any())
			{
				// Only parent GUIDs go on the item; the parent entities are added as dependencies
				// further down.
				result.ParentDefinitions = definition.ProductDefinitionRelations.Select(x => x.ParentProductDefinition.Guid).ToList();
			}

			// Fields are mapped unconditionally, so a definition with no fields yields an empty
			// list.
			result.Fields = definition.ProductDefinitionFields.Select(MapProductDefinitionFieldToItem).ToList();

			AddDependencies(result, definition);

			return result;
		}

		private void AddDependencies(ProductDefinitionItem result, ProductDefinition definition)
		{
			// Distinct keeps one dependency per data type object shared by several fields;
			// built-in data types are then dropped.
			var dataTypes = definition.ProductDefinitionFields.Select(x => x.DataType).Distinct().Where(x => x.BuiltIn == false).ToList();
			foreach (var dataType in dataTypes)
			{
				result.Dependencies.Add(_dependencyFactory.From(dataType));
			}

			// Every parent product definition becomes a dependency, in relation order and without
			// de-duplication.
			var parents = definition.ProductDefinitionRelations.Select(x => x.ParentProductDefinition).ToList();
			foreach (var parentDefinition in parents)
			{
				result.Dependencies.Add(_dependencyFactory.From(parentDefinition));
			}
		}

		private ProductDefinitionFieldItem MapProductDefinitionFieldToItem(ProductDefinitionField field)
		{
			return new ProductDefinitionFieldItem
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
		}

		/// <summary>
		/// Product field descriptions map to the same DefinitionFieldDescriptionItem type that
		/// ordinary definition fields use.
		/// </summary>
		private DefinitionFieldDescriptionItem MapProductDefinitionFieldDescriptionToItem(ProductDefinitionFieldDescription description)
		{
			return new DefinitionFieldDescriptionItem()
			{
				CultureCode = description.CultureCode,
				Description = description.Description,
				DisplayName = description.DisplayName
			};
		}
	}
}
