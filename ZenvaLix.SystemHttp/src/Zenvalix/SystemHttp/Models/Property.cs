/*
 * A minimal pair of a string value and the GUID that identifies it.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class Property
    {
        [DataMember(Name = "value")]
        public string Value { get; set; }
        
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }
    }
}
