/*
 * Detailed view of one catalog: audit fields, display and VAT settings, sort order, its
 * definition, and its allowed and default price groups as name and GUID pairs. It also carries a
 * bag of extra properties.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public class ProductCatalogPropertiesQueryResult
    {
        public IDictionary<string, object> Properties { get; set; }

        public string Name { get; set; }

        public string CreatedBy { get; set; }

        public DateTime CreatedOn { get; set; }

        public string ModifiedBy { get; set; }

        public DateTime ModifiedOn { get; set; }

        public bool DisplayOnWebsite { get; set; }

        public bool ShowPricesIncludingVAT { get; set; }

        public int SortOrder { get; set; }

        public string DisplayName { get; set; }

        public IList<PriceGroup> AllowedPriceGroups { get; set; }

        public DefinitionDTO Definition { get; set; }

        public PriceGroup DefaultPriceGroup { get; set; }

        public class DefinitionDTO
        {
            public string Name { get; set; }

            public Guid Guid { get; set; }
        }

        public class PriceGroup
        {
            public string Name { get; set; }

            public Guid Guid { get; set; }
        }

        /// <summary>
        /// Properties and AllowedPriceGroups start empty, while Definition and DefaultPriceGroup
        /// stay null until set.
        /// </summary>
        public ProductCatalogPropertiesQueryResult()
        {
            this.Properties = new Dictionary<string, object>();
            this.AllowedPriceGroups = new List<PriceGroup>();
        }
    }
}
