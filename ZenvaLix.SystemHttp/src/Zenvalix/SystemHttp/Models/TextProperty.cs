using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// A text field on a detail screen with its editor, validation and current value.
    /// </summary>
    [DataContract]
    public class TextProperty
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "label")]
        public string Label { get; set; }

        [DataMember(Name = "placeholder")]
        public string Placeholder { get; set; }

        [DataMember(Name = "editor")]
        public string Editor { get; set; }

        [DataMember(Name = "multilingual")]
        public bool Multilingual { get; set; }

        [DataMember(Name = "validation")]
        public Validation Validation { get; set; }

        [DataMember(Name = "value")]
        public string Value { get; set; }
    }
}
