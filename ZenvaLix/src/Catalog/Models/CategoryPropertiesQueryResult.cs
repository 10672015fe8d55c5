/*
 * Detailed view of one category: audit fields, display settings, media references, its
 * definition's name and GUID, and a bag of extra properties.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public class CategoryPropertiesQueryResult
    {
        public IDictionary<string, object> Properties { get; set; }

        public string Name { get; set; }

        public string CreatedBy { get; set; }

        public DateTime CreatedOn { get; set; }

        public string ModifiedBy { get; set; }

        public DateTime ModifiedOn { get; set; }        

        public bool DisplayOnWebsite { get; set; }

        public int SortOrder { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string MediaUrl { get; set; }

        public string MediaName { get; set; }

        public string MediaId { get; set; }

        public DefinitionDTO Definition { get; set; }

        public class DefinitionDTO
        {
            public string Name { get; set; }

            public Guid Guid { get; set; }
        }

        /// <summary>
        /// Only Properties is initialized; Definition and the string fields stay null until set.
        /// </summary>
        public CategoryPropertiesQueryResult()
        {
            this.Properties = new Dictionary<string, object>();
        }
    }
}
