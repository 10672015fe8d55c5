/*
 * Returns the requested properties as key/value entries with ids.
 */
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class GetOrderPropertiesOutput
    {
        public IReadOnlyCollection<OrderPropertyOutput> Properties { get; set; }
    }
}
