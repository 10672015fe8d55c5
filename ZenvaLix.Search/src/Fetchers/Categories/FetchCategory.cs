/*
 * Internal Category subclass adding an integer Id and an image media id.
 */
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Fetchers.Categories
{
    internal class FetchCategory : Category
    {
        public int Id { get; set; }
        public string ImageMediaId { get; set; }
    }
}
