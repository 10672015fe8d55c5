namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of the catalog searches: the text searched for and, for the search by name,
    /// the comma-separated node types the caller can pick from.
    /// </summary>
    public class CatalogSearchRequest
    {
        public string SearchTerm { get; set; }

        public string SelectableTypes { get; set; }
    }
}
