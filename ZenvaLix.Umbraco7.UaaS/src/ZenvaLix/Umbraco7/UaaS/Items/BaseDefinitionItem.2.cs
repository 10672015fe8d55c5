/*
 * Shared Courier item data for definitions: identity by Guid, audit stamps, and parent definitions
 * listed by Guid only. DefinitionExtractor matches stored records on Guid and links
 * ParentDefinitions to existing definitions with those Guids.
 */
using System;
using System.Collections.Generic;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public abstract class BaseDefinitionItem : Item
    {
        public string DefinitionName { get; set; }
        public bool Deleted { get; set; }
        public string Description { get; set; }
        public int SortOrder { get; set; }
        public Guid Guid { get; set; }
        public DateTime CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        public string ModifiedBy { get; set; }
        public List<Guid> ParentDefinitions { get; set; }
    }
}
