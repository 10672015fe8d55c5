using System;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request of the dashboard overview: the currency totals are shown in and the number of days
    /// the store figures cover.
    /// </summary>
    public class DashboardMetricsRequest
    {
        public Guid CurrencyGuid { get; set; }

        public int From { get; set; }
    }
}
