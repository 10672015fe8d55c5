/*
 * Query for listing catalogs; every field is optional, and MaxItems falls back to 250.
 */
namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class CatalogsRequest
    {
        public string CultureCode { get; set; }
        public string NextPagingToken { get; set; }
        public string PriceGroupId { get; set; }
        public int MaxItems { get; set; } = 250;
    }
}
