using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{
    /// <summary>
    /// Builds a new promotion (campaign item) in a campaign; the caller saves it.
    /// </summary>
    public interface ICreatePromotion
    {
        CampaignItem CreateNewPromotion(CreatePromotionRequest request);
    }
}
