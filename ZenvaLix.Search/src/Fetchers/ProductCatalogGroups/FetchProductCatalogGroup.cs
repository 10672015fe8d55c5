/*
 * Adds a settable integer Id to the catalog group model.
 */
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Fetchers.ProductCatalogGroups
{
	internal class FetchProductCatalogGroup : ProductCatalogGroup
	{
		public int Id { get; set; }

		/// <summary>
		/// Id stays zero until a caller sets it.
		/// </summary>
		public FetchProductCatalogGroup()
		{
		}
	}
}
