/*
 * Returns a new category's identifier, name and sort order, with camel-case DataContract member
 * names for serialization.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public partial class CreateCategoryResponse
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "sortOrder")]
        public int SortOrder { get; set; }
    }
}
