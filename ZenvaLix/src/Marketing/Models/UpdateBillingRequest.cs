namespace ZenvaLix.Marketing.Models
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Billing fields to set on one order, keyed by field name.
    /// </summary>
    public class UpdateBillingRequest
    {
        public UpdateBillingRequest(Guid orderGuid, Dictionary<string, JToken> body)
        {
            OrderGuid = orderGuid;
            Body = body;
        }

        public Guid OrderGuid { get; }

        public Dictionary<string, JToken> Body { get; }
    }
}
