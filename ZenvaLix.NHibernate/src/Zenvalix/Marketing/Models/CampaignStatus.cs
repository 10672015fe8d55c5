namespace ZenvaLix.Marketing.Models
{
    /// <summary>
    /// The state of a campaign shown in CampaignResponse.Status, in lower case.
    /// </summary>
    public enum CampaignStatus
    {
        Active,
        Inactive,
        Scheduled,
        Finished
    }
}
