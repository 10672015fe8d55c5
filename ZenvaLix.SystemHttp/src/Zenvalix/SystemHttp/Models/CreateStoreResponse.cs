/*
 * Serializes the new store's name and guid under the lowercase keys given in their DataMember
 * names.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The store just created.
    /// </summary>
    [DataContract]
    public class CreateStoreResponse
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }
    }
}
