/*
 * Pairs a currency with its sum, both kept as strings and sent as currency and sum.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class CurrencySummary
    {
        [DataMember(Name = "currency")]
        public string Currency { get; set; }

        [DataMember(Name = "sum")]
        public string Sum { get; set; }
    }
}
