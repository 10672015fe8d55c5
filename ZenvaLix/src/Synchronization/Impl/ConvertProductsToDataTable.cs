/*
 * Flattens products into one DataTable: each product gets a row filled by the injected value
 * transformer, followed at once by one row per variant, filled by the same transformer.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using System.Data;

namespace ZenvaLix.Synchronization.Impl
{
	public class ConvertProductsToDataTable : ITransform<IEnumerable<Product>, DataTable>
	{
		private readonly ITransformValues<Product, DataRow> _transformProductToDataRow;

		public ConvertProductsToDataTable(ITransformValues<Product, System.Data.DataRow> transformProductToDataRow)
		{
			_transformProductToDataRow = transformProductToDataRow;
		}

		public DataTable Transform(IEnumerable<Product> products)
		{
			var table = new DataTable();
			foreach(var product in products)
			{
				var row = table.NewRow();
				_transformProductToDataRow.TransformValues(product, row);
				table.Rows.Add(row);
				// Example: product A with variants A1 and A2, then product B, gives rows A, A1,
				// A2, B.
				foreach( var variant in product.Variants )
				{
					var variantRow = table.NewRow();
					_transformProductToDataRow.TransformValues(variant, variantRow);
					table.Rows.Add(variantRow);
				}
			}
			return table;
		}
	}
}
