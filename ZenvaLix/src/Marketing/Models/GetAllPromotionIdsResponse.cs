namespace ZenvaLix.Marketing.Models
{
    using System;

    /// <summary>
    /// The Guids of a page of promotions, in priority order, and the campaign's promotion count.
    /// </summary>
    public class GetAllPromotionIdsResponse
    {
        public Guid[] PromotionIds { get; set; }

        public int TotalCount { get; set; }
    }
}
