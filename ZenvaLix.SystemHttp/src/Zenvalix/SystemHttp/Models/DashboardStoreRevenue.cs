using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Revenue of one store over a period, one entry per currency it sold in.
    /// </summary>
    [DataContract]
    public class DashboardStoreRevenue
    {
        public DashboardStoreRevenue()
        {
            Revenues = new List<Revenue>();
        }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "revenues")]
        public IList<Revenue> Revenues { get; set; }

        /// <summary>
        /// Revenue in one currency, with the figure of the period before and the change in percent.
        /// </summary>
        [DataContract]
        public class Revenue
        {
            [DataMember(Name = "ordersCount")]
            public int OrdersCount { get; set; }

            [DataMember(Name = "amount")]
            public decimal Amount { get; set; }

            [DataMember(Name = "isoCode")]
            public string ISOCode { get; set; }

            [DataMember(Name = "revenueLastPeriod")]
            public decimal RevenueLastPeriod { get; set; }

            [DataMember(Name = "differenceInPercentageLastPeriod")]
            public decimal DifferenceInPercentageLastPeriod { get; set; }
        }
    }
}
