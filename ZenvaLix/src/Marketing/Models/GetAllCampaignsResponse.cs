namespace ZenvaLix.Marketing.Models
{
    using System;

    /// <summary>
    /// A page of campaigns; TotalCount counts every campaign the user may see.
    /// </summary>
    public class GetAllCampaignsResponse
    {
        public static GetAllCampaignsResponse Empty => new GetAllCampaignsResponse { Campaigns = Array.Empty<CampaignResponse>() };

        public CampaignResponse[] Campaigns { get; set; }

        public int TotalCount { get; set; }
    }
}
