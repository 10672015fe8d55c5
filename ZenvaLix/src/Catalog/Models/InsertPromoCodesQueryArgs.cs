namespace ZenvaLix.Catalog.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// The promo codes to add to one voucher target (by its id), each with its maximum uses.
    /// </summary>
    public class InsertPromoCodesQueryArgs
    {
        public int VoucherTargetId { get; set; }

        public IEnumerable<PromoCode> PromoCodesWithMaxUses { get; set; }

        /// <summary>
        /// One code to insert and how many times it may be used.
        /// </summary>
        public class PromoCode
        {
            public string Code { get; set; }
            public int MaxUses { get; set; }
        }
    }
}
