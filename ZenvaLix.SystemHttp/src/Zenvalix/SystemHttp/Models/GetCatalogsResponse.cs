/*
 * Data contract in which each member is written under the camelCase key in its DataMember name.
 * Unlike CreateCatalogResponse it also carries nodeType, and its members match
 * GetStoreCatalogsResponse.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// A catalog of a store, as a tree node.
    /// </summary>
    [DataContract]
    public class GetCatalogsResponse
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "sortOrder")]
        public int SortOrder { get; set; }

        [DataMember(Name = "hasChildren")]
        public bool HasChildren { get; set; }

        [DataMember(Name = "nodeType")]
        public string NodeType { get; set; }
    }
}
