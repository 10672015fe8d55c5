namespace ZenvaLix.Settings.Models
{
    using System;

    /// <summary>
    /// The store whose API access information is wanted.
    /// </summary>
    public class GetApiAccessRequest
    {
        public Guid ProductCatalogGroupGuid { get; set; }
    }
}
