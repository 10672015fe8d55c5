/*
 * Adds an integer Id plus thumbnail and primary image media IDs to Product.
 */
namespace ZenvaLix.Search.Fetchers.Products
{
	internal class FetchProduct : ZenvaLix.Search.Models.Product
	{
		public int					Id { get; set; }
		public string				ThumbnailImageMediaId { get; set; }
		public string				PrimaryImageMediaId { get; set; }
	}
}
