namespace ZenvaLix.Marketing.Models
{
    using System;

    /// <summary>
    /// The catalog chosen by one catalog criterion of a promotion.
    /// </summary>
    public class GetCatalogCriteriaSelectedOptionsRequest
    {
        public Guid PromotionGuid { get; set; }

        public Guid CriterionGuid { get; set; }

        public string CultureCode { get; set; }
    }
}
