/*
 * Holds a basket conversion rate as a whole percent, plus a property bag that starts as an empty
 * dictionary.
 */
namespace ZenvaLix.Catalog.Models
{
    using System.Collections.Generic;

    public class BasketConversionQueryResult
    {
        public BasketConversionQueryResult()
        {
            Properties = new Dictionary<string, object>();
        }

        public IDictionary<string, object> Properties { get; set; }
        public int BasketConversionRatePercent { get; set; }
    }
}
