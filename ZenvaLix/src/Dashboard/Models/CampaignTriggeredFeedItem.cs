using System.Runtime.Serialization;

namespace ZenvaLix.Dashboard.Models
{
    /// <summary>
    /// A feeditem for Campaign Triggered
    /// </summary>
    [DataContract]
    public class CampaignTriggeredFeedItem : FeedItem
    {
        /// <summary>
        /// Name of the campaign triggered
        /// </summary>
        [DataMember(Name = "campaignName")]
        public string CampaignName { get; set; }


        /// <summary>
        /// Order number of the order that triggered the campaign
        /// </summary>
        [DataMember(Name = "orderNumber")]
        public string OrderNumber { get; set; }

        /// <summary>
        /// Name of the campaign item triggered
        /// </summary>
        [DataMember(Name = "campaignItemName")]
        public string CampaignItemName { get; set; }
    }
}
