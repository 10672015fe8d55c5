namespace ZenvaLix.Marketing.Models
{
    using System;
    using System.Globalization;

    /// <summary>
    /// The products chosen by one order line discount; CultureCode is the culture for the labels.
    /// </summary>
    public class GetSelectedOrderLineOptionsForTargetRequest
    {
        public Guid DiscountGuid { get; set; }

        public CultureInfo CultureCode { get; set; }
    }
}
