using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The guid of the discount (award) just added.
    /// </summary>
    [DataContract]
    public class AddDiscountToPromotionResponse
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }
    }
}
