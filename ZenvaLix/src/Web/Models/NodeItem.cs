/*
 * Data contract for one tree node. It carries the node's identity, display data, loading flags and
 * option items, each under a camel-case data member name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Models
{
    [DataContract]
    public class NodeItem
    {
        /// <summary>
        /// HasChildren starts as true, so a node counts as having children unless a caller sets it
        /// to false.
        /// </summary>
        public NodeItem()
        {
            HasChildren = true;
        }

        /// <summary>
        /// An unset value stays Guid.Empty. The converter also gives Guid.Empty when the content
        /// has no guid.
        /// </summary>
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "nodeType")]
        public string NodeType { get; set; }

        [DataMember(Name = "url")]
        public string Url { get; set; }

        [DataMember(Name = "icon")]
        public string Icon { get; set; }

        [DataMember(Name = "autoload")]
        public bool AutoLoad { get; set; }

        [DataMember(Name = "dimNode")]
        public bool DimNode { get; set; }

        [DataMember(Name = "hasChildren")]
        public bool HasChildren { get; set; }

        [DataMember(Name = "options")]
        public List<IOptionItem> Options { get; set; }
    }
}
