/*
 * Describes one tree node for the data-contract serializer, with lowercase keys. It carries the
 * node's id, name, type, URL, icon and flags, plus a list of option items to offer on that node.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.Web
{
    [DataContract]
    public class NodeItem
    {
        [DataMember(Name="id")]
        public String Id { get;set; }

        [DataMember(Name="name")]
        public string Name { get; set; }

        [DataMember(Name="nodeType")]
        public string NodeType { get; set; }

        [DataMember(Name="url")]
        public string Url { get; set; }

        [DataMember(Name="icon")]
        public string Icon { get; set; }

        [DataMember(Name="autoload")]
        public bool AutoLoad { get; set; }

        [DataMember(Name="dimNode")]
        public bool DimNode { get; set; }

        /// <summary>
        /// Defaults to true, so a node counts as having children unless told otherwise.
        /// DataContractSerializer skips field initializers when it deserializes, so this default
        /// holds only for nodes made with new.
        /// </summary>
        private bool hasChildren = true;

        [DataMember(Name="hasChildren")]
        public bool HasChildren { get { return hasChildren; } set { hasChildren = value; } }

        [DataMember(Name="options")]
        public List<IOptionItem> Options { get; set; }
    }
}
