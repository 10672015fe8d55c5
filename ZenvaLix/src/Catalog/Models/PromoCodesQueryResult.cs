namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A page of promo codes with the used and maximum-use sums over all codes of the criterion.
    /// </summary>
    public class PromoCodesQueryResult
    {
        public IEnumerable<Item> Items { get; set; }

        public int TotalCount { get; set; }

        public int TotalUsedCodes { get; set; }

        public int TotalUnusedCodes { get; set; }

        /// <summary>
        /// One promo code with how often it was used and may be used.
        /// </summary>
        public class Item
        {
            public Guid Guid { get; set; }
            public string Code { get; set; }
            public int Used { get; set; }
            public int MaxUses { get; set; }
        }
    }
}
