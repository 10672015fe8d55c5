/*
 * Serializes a catalog's details as a data contract whose members use the camelCase keys in their
 * DataMember names. The two nested contracts give each price group and the definition a name and a
 * guid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The catalog detail screen's data: the catalog's own fields, its price groups and its
    /// definition.
    /// </summary>
    [DataContract]
    public class ProductCatalogDetails
    {
        /// <summary>
        /// Starts AllowedPriceGroups as an empty list, so code can add to it without a null check.
        /// A deserializer that skips constructors may still leave it null.
        /// </summary>
        public ProductCatalogDetails()
        {
            AllowedPriceGroups = new List<PriceGroup>();
        }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "showPricesIncludingVAT")]
        public bool ShowPricesIncludingVAT { get; set; }

        [DataMember(Name = "displayOnWebsite")]
        public bool DisplayOnWebsite { get; set; }

        [DataMember(Name = "sortOrder")]
        public int SortOrder { get; set; }

        [DataMember(Name = "createdBy")]
        public string CreatedBy { get; set; }

        /// <summary>
        /// CreatedOn and ModifiedOn are non-nullable DateTime, so an unset value is serialized as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "createdOn")]
        public DateTime CreatedOn { get; set; }

        [DataMember(Name = "modifiedBy")]
        public string ModifiedBy { get; set; }

        [DataMember(Name = "modifiedOn")]
        public DateTime ModifiedOn { get; set; }

        /// <summary>
        /// DefaultPriceGroup has no default value and stays null until it is set.
        /// </summary>
        [DataMember(Name = "defaultPriceGroup")]
        public PriceGroup DefaultPriceGroup { get; set; }

        [DataMember(Name = "allowedPriceGroups")]
        public IList<PriceGroup> AllowedPriceGroups { get; set; }

        [DataMember(Name = "definition")]
        public DefinitionDTO Definition { get; set; }

        [DataContract]
        public class PriceGroup
        {
            [DataMember(Name = "name")]
            public string Name { get; set; }

            [DataMember(Name = "guid")]
            public Guid Guid { get; set; }
        }

        [DataContract]
        public class DefinitionDTO
        {
            [DataMember(Name = "name")]
            public string Name { get; set; }

            [DataMember(Name = "guid")]
            public Guid Guid { get; set; }
        }
    }
}
