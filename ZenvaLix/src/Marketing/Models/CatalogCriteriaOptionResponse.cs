namespace ZenvaLix.Marketing.Models
{
    using System;

    /// <summary>
    /// One catalog offered to a catalog criterion, with its store's name.
    /// </summary>
    public class CatalogCriteriaOptionResponse
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }

        public string StoreName { get; set; }
    }
}
