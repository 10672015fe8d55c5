namespace ZenvaLix.Settings.Models
{
    using System;
    using ZenvaLix.Catalog.Models;

    /// <summary>
    /// A store's API credentials: the client id is the store's Guid.
    /// </summary>
    public class GetApiAccessResponse : EntityMetaBase
    {
        public Guid ClientId { get; set; }

        public string ClientSecret { get; set; }
    }
}
