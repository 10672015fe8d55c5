namespace ZenvaLix.Settings.Models
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// API access fields to set on one store, keyed by field name.
    /// </summary>
    public class UpdateApiAccessRequest
    {
        public UpdateApiAccessRequest(Guid storeGuid, Dictionary<string, JToken> body)
        {
            StoreGuid = storeGuid;
            Body = body;
        }

        public Guid StoreGuid { get; }

        public Dictionary<string, JToken> Body { get; }
    }
}
