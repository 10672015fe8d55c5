/*
 * Names a definition and identifies it by GUID, mapped to the JSON keys "name" and "guid".
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class Definition
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }
    }
}
