using System.Data;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Synchronization.Impl
{
	/// <summary>
	/// Copies a product (or variant) onto a row of the export table: its built-in fields, the
	/// values of its own properties by field name, its descriptions and multilingual properties
	/// per language ("Name (culture)"), and its unit price per price group by the group's name.
	/// Columns the row's table lacks are added to it, so the table's layout follows the products
	/// written to it; a product without a value for a column leaves that cell empty.
	/// </summary>
	public class ConvertProductToDataRow : ITransformValues<Product, DataRow>
	{
		public void TransformValues(Product product, DataRow row)
		{
			SetValue(row, "Sku", product.Sku);
			SetValue(row, "VariantSku", product.VariantSku);
			SetValue(row, "Name", product.Name);
			SetValue(row, "ProductDefinition", product.ProductDefinition.Name);
			SetValue(row, "DisplayOnSite", product.DisplayOnSite);
			SetValue(row, "AllowOrdering", product.AllowOrdering);
			SetValue(row, "Weight", product.Weight);
			SetValue(row, "PrimaryImageMediaId", product.PrimaryImageMediaId);
			SetValue(row, "ThumbnailImageMediaId", product.ThumbnailImageMediaId);

			foreach (var property in product.ProductProperties.Where(x => !x.ProductDefinitionField.Deleted && !x.ProductDefinitionField.Multilingual))
			{
				SetValue(row, property.ProductDefinitionField.Name, property.Value);
			}

			foreach (var description in product.ProductDescriptions.OrderBy(x => x.CultureCode))
			{
				SetValue(row, "DisplayName (" + description.CultureCode + ")", description.DisplayName);
				SetValue(row, "ShortDescription (" + description.CultureCode + ")", description.ShortDescription);
				SetValue(row, "LongDescription (" + description.CultureCode + ")", description.LongDescription);

				foreach (var property in description.ProductDescriptionProperties.Where(x => !x.ProductDefinitionField.Deleted && x.ProductDefinitionField.Multilingual))
				{
					SetValue(row, property.ProductDefinitionField.Name + " (" + description.CultureCode + ")", property.Value);
				}
			}

			// The unit price of a price group is its lowest tier.
			foreach (var price in product.ProductPrices.GroupBy(x => x.Price.PriceGroup).Select(x => x.OrderBy(y => y.MinimumQuantity).First().Price))
			{
				SetValue(row, price.PriceGroup.Name, price.Amount);
			}
		}

		private void SetValue(DataRow row, string columnName, object value)
		{
			if (!row.Table.Columns.Contains(columnName))
			{
				row.Table.Columns.Add(columnName, typeof(object));
			}

			row[columnName] = value;
		}
	}
}
