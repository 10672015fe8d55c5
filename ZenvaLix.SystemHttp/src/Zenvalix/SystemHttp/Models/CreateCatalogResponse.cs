/*
 * Data contract with four members, each serialized under the camelCase key in its DataMember name,
 * so renaming a property leaves the JSON unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The catalog just created, as a tree node.
    /// </summary>
    [DataContract]
    public class CreateCatalogResponse
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "sortOrder")]
        public int SortOrder { get; set; }

        [DataMember(Name = "hasChildren")]
        public bool HasChildren { get; set; }
    }
}
