namespace ZenvaLix.Catalog.Models
{
    using System;

    /// <summary>
    /// The meta part every v2 API model carries: its definition, Guid and audit fields.
    /// </summary>
    public class EntityMetaBase
    {
        public SelectableField Definition { get; set; }

        public Guid Guid { get; set; }

        public string CreatedBy { get; set; }

        public DateTime CreatedOn { get; set; }

        public string ModifiedBy { get; set; }

        public DateTime ModifiedOn { get; set; }
    }
}
