/*
 * Records who created and last modified an entity, and when. It also holds the entity's GUID, URL
 * and node type, along with the definition the entity is based on.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class MetaData
    {
        [DataMember(Name = "createdBy")]
        public string CreatedBy { get; set; }
        
        [DataMember(Name = "modifiedBy")]
        public string ModifiedBy { get; set; }
        
        [DataMember(Name = "createdOn")]
        public DateTime CreatedOn { get; set; }
        
        [DataMember(Name = "modifiedOn")]
        public DateTime ModifiedOn { get; set; }
        
        [DataMember(Name = "entityGuid")]
        public Guid EntityGuid { get; set; }
        
        /// <summary>
        /// Nests a Definition object, which serializes under the key "definition" with its own
        /// "name" and "guid" keys.
        /// </summary>
        [DataMember(Name = "definition")]
        public Definition Definition { get; set; }
        
        [DataMember(Name = "url")]
        public string Url { get; set; }
        
        [DataMember(Name = "nodeType")]
        public string NodeType { get; set; }
    }
}
