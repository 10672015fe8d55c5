namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of moving a catalog: its new sort order.
    /// </summary>
    public class UpdateCatalogRequest
    {
        public int SortOrder { get; set; }
    }
}
