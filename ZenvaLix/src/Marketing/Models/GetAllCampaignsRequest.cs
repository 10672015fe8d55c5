namespace ZenvaLix.Marketing.Models
{
    using System.Globalization;

    /// <summary>
    /// A page of campaigns: Start is the index of the first one, Limit the page size.
    /// </summary>
    public class GetAllCampaignsRequest
    {
        public int Start { get; set; }

        public int Limit { get; set; }

        public CultureInfo CultureInfo { get; set; }
    }
}
