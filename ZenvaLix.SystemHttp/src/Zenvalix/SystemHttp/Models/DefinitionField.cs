/*
 * Describes one field of a definition. It carries the editor and label used to show the field, its
 * validation settings, and any selectable options. The multilingual and variant flags say whether
 * the value differs per culture and where the value belongs. Each member maps to a camel-cased
 * JSON key through its DataMember name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class DefinitionField
    {
        [DataMember(Name = "editor")]
        public string Editor { get; set; }
        
        [DataMember(Name = "label")]
        public string Label { get; set; }
        
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }
        
        [DataMember(Name = "placeholder")]
        public string Placeholder { get; set; }
        
        [DataMember(Name = "multilingual")]
        public bool Multilingual { get; set; }
        
        [DataMember(Name = "validation")]
        public Validation Validation { get; set; }
        
        /// <summary>
        /// The options a select-style editor offers; each Option keeps its guid as an untyped
        /// object.
        /// </summary>
        [DataMember(Name = "options")]
        public IEnumerable<Option> Options { get; set; }
        
        [DataMember(Name = "description")]
        public string Description { get; set; }

        /// <summary>
        /// When true, the field belongs to a product's variants rather than to the product.
        /// </summary>
        [DataMember(Name = "isVariantProperty")]
        public bool IsVariantProperty { get; set; }
    }
}
