using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Sum of today's completed orders in one currency, formatted as money.
    /// </summary>
    [DataContract]
    public class CurrencySummary
    {
        [DataMember(Name = "currency")]
        public string Currency { get; set; }

        [DataMember(Name = "sum")]
        public string Sum { get; set; }
    }
}
