/*
 * Created campaign returned to the client, serialized as 'name' and 'guid'.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class CreateCampaignResponse
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "guid")]
        public System.Guid Guid { get; set; }
    }
}
