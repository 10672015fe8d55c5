namespace ZenvaLix.Marketing.Models
{
    /// <summary>
    /// A page of catalog options; TotalCount counts every match.
    /// </summary>
    public class CatalogCriteriaOptionsResponse
    {
        public CatalogCriteriaOptionResponse[] Items { get; set; }

        public int TotalCount { get; set; }
    }
}
