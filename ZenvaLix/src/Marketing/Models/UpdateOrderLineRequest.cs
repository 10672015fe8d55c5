namespace ZenvaLix.Marketing.Models
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Fields to set on one order line of an order, keyed by field name. The line Guid comes
    /// before the order Guid.
    /// </summary>
    public class UpdateOrderLineRequest
    {
        public UpdateOrderLineRequest(Guid orderLineGuid, Guid orderGuid, Dictionary<string, JToken> body)
        {
            OrderLineGuid = orderLineGuid;
            OrderGuid = orderGuid;
            Body = body;
        }

        public Guid OrderLineGuid { get; }

        public Guid OrderGuid { get; }

        public Dictionary<string, JToken> Body { get; }
    }
}
