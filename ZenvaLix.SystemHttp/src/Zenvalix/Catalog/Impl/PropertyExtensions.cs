using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;

namespace ZenvaLix.Catalog.Impl
{
	/// <summary>
	/// Helpers the v2 controllers use to write a field sent in a PATCH body into an entity's
	/// properties and descriptions.
	/// </summary>
	public static class PropertyExtensions
	{
		/// <summary>
		/// Reads the field's body again with DateParseHandling.None, so date-like strings are kept
		/// as the literal text sent and not reformatted by the local culture.
		/// </summary>
		public static JToken GetUnparsedValue(this KeyValuePair<string, JToken> pair)
		{
			using (var textReader = new System.IO.StringReader(pair.Value.ToString().Trim()))
			using (var reader = new JsonTextReader(textReader) { DateParseHandling = DateParseHandling.None })
			{
				return JToken.ReadFrom(reader);
			}
		}

		public static void UpdateValue(this IProperty property, string value, IEnumerable<string> selected, DefinitionField definitionField)
		{
			UpdateValue(property, value, selected, definitionField.DataType);
		}

		public static void UpdateValue(this IProperty property, string value, IEnumerable<string> selected, ProductDefinitionField definitionField)
		{
			UpdateValue(property, value, selected, definitionField.DataType);
		}

		/// <summary>
		/// An explicit value wins over the selection. Selected guids are turned into what the
		/// field's editor stores (enum values, data type names, definition names) and joined with
		/// ',' for media and content editors and with '|' for all others.
		/// </summary>
		private static void UpdateValue(IProperty property, string value, IEnumerable<string> selected, DataType dataType)
		{
			if (value == null && selected == null)
			{
				property.SetValue(string.Empty);
				return;
			}

			var selectedList = (selected ?? Enumerable.Empty<string>()).ToList();
			IEnumerable<string> selectedIds = selectedList;
			var editor = dataType.GetProperty("Editor").GetValue<string>() ?? dataType.DefinitionName;

			if (Constants.Editors.SelectorEditors.Contains(editor))
			{
				selectedIds = dataType.DataTypeEnums.Where(e => selectedList.Contains(e.Guid.ToString().ToLower())).Select(e => e.Value);
			}

			if (editor == Constants.Editors.DefinitionPickerEditor)
			{
				selectedIds = DataType.All()
					.OrderBy(dt => dt.TypeName)
					.ToList()
					.Where(e => selectedList.Contains(e.Guid.ToString().ToLower()))
					.Select(e => e.TypeName)
					.ToList();
			}

			if (editor == Constants.Editors.DefinitionTypePickerEditor)
			{
				selectedIds = Definition.Find(x => x.DefinitionType.Name == Constants.Definitions.DefinitionTypes.DataType)
					.Where(e => selectedList.Contains(e.Guid.ToString().ToLower()))
					.OrderBy(x => x.SortOrder)
					.Select(d => d.Name);
			}

			if (Constants.Editors.MediaEditors.Contains(editor) || Constants.Editors.ContentEditors.Contains(editor))
			{
				property.SetValue(value ?? string.Join(",", selectedIds));
			}
			else
			{
				property.SetValue(value ?? string.Join("|", selectedIds));
			}
		}

		/// <summary>
		/// The catalog's description in the culture, added to the catalog when it has none yet.
		/// </summary>
		public static ProductCatalogDescription FindOrCreate(this ICollection<ProductCatalogDescription> descriptions, string cultureCode, ProductCatalog catalog)
		{
			var description = descriptions.FirstOrDefault(x => x.CultureCode == cultureCode);
			if (description == null)
			{
				description = new ProductCatalogDescription { CultureCode = cultureCode, ProductCatalog = catalog };
				descriptions.Add(description);
			}

			return description;
		}

		/// <summary>
		/// The category's description in the culture, added to the category when it has none yet.
		/// </summary>
		public static CategoryDescription FindOrCreate(this ICollection<CategoryDescription> descriptions, string cultureCode, Category category)
		{
			var description = descriptions.FirstOrDefault(x => x.CultureCode == cultureCode);
			if (description == null)
			{
				description = new CategoryDescription { CultureCode = cultureCode, Category = category };
				descriptions.Add(description);
			}

			return description;
		}

		/// <summary>
		/// The product's description in the culture, added to the product when it has none yet.
		/// </summary>
		public static ProductDescription FindOrCreate(this ICollection<ProductDescription> descriptions, string cultureCode, Product product)
		{
			var description = descriptions.FirstOrDefault(x => x.CultureCode == cultureCode);
			if (description == null)
			{
				description = new ProductDescription { CultureCode = cultureCode, Product = product };
				descriptions.Add(description);
			}

			return description;
		}
	}
}
