namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// One page of items; TotalCount counts every match, not only the page.
    /// </summary>
    public class PaginateResult<T>
    {
        public T[] Items { get; set; }

        public int TotalCount { get; set; }
    }
}
