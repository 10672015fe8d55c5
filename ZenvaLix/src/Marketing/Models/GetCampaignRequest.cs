namespace ZenvaLix.Marketing.Models
{
    using System.Globalization;
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// The campaign to show, already loaded and authorized by the caller.
    /// </summary>
    public class GetCampaignRequest
    {
        public Campaign Campaign { get; set; }

        public CultureInfo CultureInfo { get; set; }
    }
}
