/*
 * One choice in a definition field's option list; its guid is typed as object rather than Guid.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class Option
    {
        [DataMember(Name = "label")]
        public string Label { get; set; }
        
        [DataMember(Name = "guid")]
        public object Guid { get; set; }
    }
}
