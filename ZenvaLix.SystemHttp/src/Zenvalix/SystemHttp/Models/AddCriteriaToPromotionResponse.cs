using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The guid of the criterion (target) just added.
    /// </summary>
    [DataContract]
    public class AddCriteriaToPromotionResponse
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }
    }
}
