/*
 * Paging request for countries; StoreId is a string here, not a Guid.
 */
namespace ZenvaLix.Headless.Domain
{
    public class CountriesInput 
    {
        public bool FilterOnStore { get; set; }
        public int MaxItems { get; set; }
        public string NextPagingToken { get; set; }        
        public string StoreId { get; set; }
    }
}
