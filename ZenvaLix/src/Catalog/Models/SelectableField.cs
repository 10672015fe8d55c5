namespace ZenvaLix.Catalog.Models
{
    using System;

    /// <summary>
    /// A named reference by Guid, such as the definition an entity uses.
    /// </summary>
    public class SelectableField
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }
    }
}
