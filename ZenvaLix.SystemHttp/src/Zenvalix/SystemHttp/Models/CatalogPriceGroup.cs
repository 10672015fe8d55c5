using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// A price group a catalog may use.
    /// </summary>
    [DataContract]
    public class CatalogPriceGroup
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }
    }
}
