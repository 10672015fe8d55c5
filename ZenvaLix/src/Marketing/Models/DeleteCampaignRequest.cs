namespace ZenvaLix.Marketing.Models
{
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// The campaign to delete, already loaded and authorized by the caller.
    /// </summary>
    public class DeleteCampaignRequest
    {
        public DeleteCampaignRequest(Campaign campaign)
        {
            Campaign = campaign;
        }

        public Campaign Campaign { get; }
    }
}
