namespace ZenvaLix.Marketing.Models
{
    /// <summary>
    /// A page of the catalogs a catalog criterion can pick, optionally filtered by a search term.
    /// </summary>
    public class GetCatalogCriteriaOptionsRequest
    {
        public string CultureCode { get; set; }

        public string SearchTerm { get; set; }

        public int StartAtIndex { get; set; }

        public int Limit { get; set; }
    }
}
