using System;
using System.Runtime.Serialization;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The product just created and its place in the category it was created in.
    /// </summary>
    [DataContract]
    public class CreateProductResponse
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "sku")]
        public string Sku { get; set; }

        [DataMember(Name = "categoryGuid")]
        public Guid CategoryGuid { get; set; }

        [DataMember(Name = "sortOrder")]
        public int SortOrder { get; set; }
    }
}
