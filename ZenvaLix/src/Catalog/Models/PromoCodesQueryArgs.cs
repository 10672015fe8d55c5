namespace ZenvaLix.Catalog.Models
{
    using System;

    /// <summary>
    /// A page of the promo codes of one voucher criterion (CriteriaGuid) of a promotion.
    /// </summary>
    public class PromoCodesQueryArgs
    {
        public Guid PromotionGuid { get; set; }

        public Guid CriteriaGuid { get; set; }

        public int StartIndex { get; set; }

        public int Limit { get; set; }
    }
}
