namespace ZenvaLix.Marketing
{
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Marketing.Models;

    /// <summary>
    /// Campaign reads and changes for the v2 API.
    /// </summary>
    public interface ICampaignService
    {
        Campaign Create(CreateCampaignRequest request);

        CampaignResponse Get(GetCampaignRequest request);

        GetAllCampaignsResponse GetAll(GetAllCampaignsRequest request);

        Campaign Update(UpdateCampaignRequest request);

        void Delete(DeleteCampaignRequest request);
    }
}
