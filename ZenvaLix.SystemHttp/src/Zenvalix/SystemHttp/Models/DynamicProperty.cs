/*
 * A free-form property identified by GUID, with its display name, the GUID of its data type and
 * its value kept as a string.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class DynamicProperty
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "dataTypeGUID")]
        public Guid DataTypeGuid { get; set; }

        [DataMember(Name = "value")]
        public string Value { get; set; }
    }
}
