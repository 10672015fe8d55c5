/*
 * Order price group returned to the client, serialized as 'name' and 'guid'.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class GetOrderPriceGroupsResponse
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "guid")]
        public System.Guid Guid { get; set; }
    }
}
