/*
 * A definition field as attached to an entity, carrying both the field's settings and its current
 * content: a single Value or an array of Selected GUIDs.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class DefinitionProperty
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "label")]
        public string Label { get; set; }

        [DataMember(Name = "placeholder")]
        public string Placeholder { get; set; }

        [DataMember(Name = "validation")]
        public Validation Validation { get; set; }

        [DataMember(Name = "editor")]
        public string Editor { get; set; }

        /// <summary>
        /// These two keys are capitalized, unlike the camel-cased keys above, so the JSON must use
        /// the names "Selected" and "Value" exactly as written.
        /// </summary>
        [DataMember(Name = "Selected")]
        public Guid[] Selected { get; set; }

        [DataMember(Name = "Value")]
        public string Value { get; set; }
    }
}
