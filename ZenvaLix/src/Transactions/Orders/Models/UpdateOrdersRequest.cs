namespace ZenvaLix.Transactions.Orders.Models
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The same field changes, keyed by field name, applied to each of the given orders.
    /// </summary>
    public class UpdateOrdersRequest
    {
        public IList<Guid> OrderGuids { get; set; }

        public Dictionary<string, JToken> Request { get; set; }
    }
}
