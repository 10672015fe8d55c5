namespace ZenvaLix.Settings.Models
{
    using System;

    /// <summary>
    /// A page of the redirect URLs of one store.
    /// </summary>
    public class GetRedirectUrlsRequest
    {
        public Guid ProductCatalogGroupGuid { get; set; }

        public int StartAt { get; set; }

        public int Limit { get; set; }
    }
}
