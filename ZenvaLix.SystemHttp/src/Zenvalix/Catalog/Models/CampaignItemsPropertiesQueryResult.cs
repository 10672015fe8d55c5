using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The user-defined properties of the promotions asked for.
    /// </summary>
    public class CampaignItemsPropertiesQueryResult
    {
        public CampaignItemsPropertiesQueryResult()
        {
            Items = new List<DynamicPropertyBase>();
        }

        public IList<DynamicPropertyBase> Items { get; set; }
    }
}
