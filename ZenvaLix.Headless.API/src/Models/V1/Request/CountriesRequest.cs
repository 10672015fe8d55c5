/*
 * Query for listing countries; FilterOnStore defaults to false and MaxItems to 250.
 */
namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class CountriesRequest
    {
        public bool FilterOnStore { get; set; } = false;
        public string NextPagingToken { get; set; }
        public int MaxItems { get; set; } = 250;
    }
}
