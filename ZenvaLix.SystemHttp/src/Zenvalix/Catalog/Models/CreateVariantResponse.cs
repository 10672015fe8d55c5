/*
 * Returns the new variant's guid, name and SKU to the client under the camelCase names set on the
 * data members.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The variant just created.
    /// </summary>
    [DataContract]
    public class CreateVariantResponse
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "variantSku")]
        public string VariantSku { get; set; }
    }
}
