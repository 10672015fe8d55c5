using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// A store the current user may see.
    /// </summary>
    [DataContract]
    public class GetStoresResponse
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }
    }
}
