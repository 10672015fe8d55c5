using System;

namespace ZenvaLix.BelvoTra.Reporting.Entities
{
    /// <summary>
    /// A date aggregate object containing different metrics for a given date
    /// </summary>
    [Serializable]
    public class DateAggregate
    {
        /// <summary>
        /// A string narrative of the date aggregate
        /// </summary>
        public string Narrative { get; set; }
        /// <summary>
        /// The date for the given date aggregate
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// The total count for the given metric on the given date
        /// </summary>
        public long Count { get; set; }
        /// <summary>
        /// The total value for the given metric on the given date
        /// </summary>
        public decimal Value { get; set; }
    }
}
