namespace ZenvaLix.Marketing.Models
{
    using System;

    /// <summary>
    /// A page of the promotions of one campaign.
    /// </summary>
    public class GetAllPromotionIdsRequest
    {
        public GetAllPromotionIdsRequest(Guid campaignGuid, int startAt, int limit)
        {
            CampaignGuid = campaignGuid;
            StartAt = startAt;
            Limit = limit;
        }

        public Guid CampaignGuid { get; }

        public int StartAt { get; }

        public int Limit { get; }
    }
}
