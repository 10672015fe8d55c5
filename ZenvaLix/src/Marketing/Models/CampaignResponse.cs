namespace ZenvaLix.Marketing.Models
{
    using System;
    using System.Collections.Generic;
    using ZenvaLix.Catalog.Models;

    /// <summary>
    /// A campaign as the v2 API shows it. Stores pairs each store's name with its Guid; Status is
    /// the lower-cased name of the campaign's state (active, inactive, scheduled, finished).
    /// </summary>
    public class CampaignResponse : EntityMetaBase
    {
        public string Name { get; set; }

        public int Priority { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool Enabled { get; set; }

        public string Status { get; set; }

        public int ChildrenCount { get; set; }

        public IReadOnlyList<KeyValuePair<string, Guid>> Stores { get; set; }
    }
}
