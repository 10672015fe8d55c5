/*
 * Asks for a dashboard overview of the given stores over a date range.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public class DashboardOverviewQueryArgs
    {
        public IList<Guid> StoreGuids { get; set; }

        public DateTime From { get; set; }

        public DateTime To { get; set; }

        /// <summary>
        /// StoreGuids starts as an empty list rather than null.
        /// </summary>
        public DashboardOverviewQueryArgs() 
        {
            StoreGuids = new List<Guid>();
        }
    }
}
