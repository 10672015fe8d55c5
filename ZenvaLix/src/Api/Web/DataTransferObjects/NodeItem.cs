/*
 * Data shape of one tree node sent to the client, serialized under the lowercase names in its
 * DataMember attributes, including the node's menu options as a list of option items.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.Api.Web.DataTransferObjects
{
    [DataContract]
    public class NodeItem
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "nodetype")]
        public string NodeType { get; set; }

        [DataMember(Name = "url")]
        public string Url { get; set; }

        [DataMember(Name = "icon")]
        public string Icon { get; set; }

        [DataMember(Name = "autoload")]
        public bool AutoLoad { get; set; }

        [DataMember(Name = "dimNode")]
        public bool DimNode { get; set; }

        /// <summary>
        /// Starts as true, so a node is reported as expandable unless whoever builds it sets
        /// HasChildren to false.
        /// </summary>
        private bool hasChildren = true;
        [DataMember(Name = "hasChildren")]
        public bool HasChildren
        {
            get { return hasChildren; }
            set { hasChildren = value; }
        }
        
        [DataMember(Name = "options")]
        public List<IOptionItem> Options { get; set; }
    }
}
