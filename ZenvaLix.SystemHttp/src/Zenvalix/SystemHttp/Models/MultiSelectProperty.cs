using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// A field on a detail screen where several of the options are picked.
    /// </summary>
    [DataContract]
    public class MultiSelectProperty
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "label")]
        public string Label { get; set; }

        [DataMember(Name = "validation")]
        public Validation Validation { get; set; }

        [DataMember(Name = "options")]
        public IEnumerable<Option> Options { get; set; }

        [DataMember(Name = "selected")]
        public Guid[] Selected { get; set; }
    }
}
