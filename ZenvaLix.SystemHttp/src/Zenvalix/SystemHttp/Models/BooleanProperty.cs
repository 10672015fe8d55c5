using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// A yes/no field on a detail screen with its current value.
    /// </summary>
    [DataContract]
    public class BooleanProperty
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "label")]
        public string Label { get; set; }

        [DataMember(Name = "value")]
        public bool Value { get; set; }
    }
}
