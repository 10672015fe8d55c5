namespace ZenvaLix.Settings.Models
{
    using ZenvaLix.Catalog.Models;

    /// <summary>
    /// One redirect URL allowed for a store.
    /// </summary>
    public class RedirectUrlDTO : EntityMetaBase
    {
        public string RedirectUrl { get; set; }
    }
}
