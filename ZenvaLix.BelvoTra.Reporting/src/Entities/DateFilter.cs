using System;
using ZenvaLix.BelvoTra.Reporting.Interfaces;

namespace ZenvaLix.BelvoTra.Reporting.Entities
{
    /// <summary>
    /// A class to contain the parameters for a filter where a start and end date needs to be supplied
    /// </summary>
    public class DateFilter : IHasDateFilters
    {
        /// <summary>
        /// The start date for all filters
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// The end date for all filters
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// The currency to filter by
        /// </summary>
        public string Currency { get; set; }
    }
}
