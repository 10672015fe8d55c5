using System;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of setting a product's price in a price group from a minimum quantity; a
    /// Value of null removes that price.
    /// </summary>
    public class UpdatePriceRequest
    {
        public Guid PriceGroupGuid { get; set; }

        public int MinimumQuantity { get; set; }

        public decimal? Value { get; set; }
    }
}
