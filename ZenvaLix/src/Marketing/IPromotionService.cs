namespace ZenvaLix.Marketing
{
    using ZenvaLix.Marketing.Models;

    /// <summary>
    /// Promotion reads for the v2 API.
    /// </summary>
    public interface IPromotionService
    {
        GetAllPromotionIdsResponse GetPromotionIds(GetAllPromotionIdsRequest request);
    }
}
