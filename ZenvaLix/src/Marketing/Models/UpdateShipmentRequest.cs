namespace ZenvaLix.Marketing.Models
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Shipment fields to set on the (first) shipment of one order, keyed by field name.
    /// </summary>
    public class UpdateShipmentRequest
    {
        public UpdateShipmentRequest(Guid orderGuid, Dictionary<string, JToken> body)
        {
            OrderGuid = orderGuid;
            Body = body;
        }

        public Guid OrderGuid { get; }

        public Dictionary<string, JToken> Body { get; }
    }
}
