using System;
using System.Runtime.Serialization;

namespace ZenvaLix.Transactions.Currencies.Models
{
    /// <summary>
    /// A currency as the v2 API lists it.
    /// </summary>
    [DataContract]
    public class GetCurrencyResponse
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "currencyIsoCode")]
        public string CurrencyIsoCode { get; set; }
    }
}
