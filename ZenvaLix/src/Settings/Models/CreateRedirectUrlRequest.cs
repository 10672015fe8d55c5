namespace ZenvaLix.Settings.Models
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// A redirect URL to add to a store; Body holds it under "uri".
    /// </summary>
    public class CreateRedirectUrlRequest
    {
        public Guid StoreGuid { get; set; }

        public Dictionary<string, JToken> Body { get; set; }
    }
}
