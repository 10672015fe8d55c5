namespace ZenvaLix.Marketing.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A new campaign: its name, date range and the Guids of the stores it runs in.
    /// </summary>
    public class CreateCampaignRequest
    {
        public string Name { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public IReadOnlyCollection<Guid> Stores { get; set; }
    }
}
