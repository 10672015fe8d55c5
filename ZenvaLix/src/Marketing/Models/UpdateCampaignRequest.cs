namespace ZenvaLix.Marketing.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// The campaign to change and the fields to set, keyed by field name.
    /// </summary>
    public class UpdateCampaignRequest
    {
        public UpdateCampaignRequest(Campaign campaign, Dictionary<string, JToken> body)
        {
            Campaign = campaign;
            Body = body;
        }

        public Campaign Campaign { get; }

        public Dictionary<string, JToken> Body { get; }
    }
}
