namespace ZenvaLix.Marketing.Models
{
    using System;
    using System.Globalization;

    /// <summary>
    /// A page of the products targeted by a promotion's product criteria, optionally filtered by a
    /// search term.
    /// </summary>
    public class GetOrderLineOptionsForTargetRequest
    {
        public Guid PromotionGuid { get; set; }

        public CultureInfo Culture { get; set; }

        public string SearchTerm { get; set; }

        public int StartAtIndex { get; set; }

        public int Limit { get; set; }
    }
}
