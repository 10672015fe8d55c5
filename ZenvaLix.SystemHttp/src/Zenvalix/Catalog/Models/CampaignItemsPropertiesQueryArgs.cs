using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The promotions (campaign items) whose user-defined properties are read, in one culture.
    /// </summary>
    public class CampaignItemsPropertiesQueryArgs
    {
        public IList<Guid> EntityGuids { get; set; }

        public string CultureCode { get; set; }
    }
}
