namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The built-in fields of a store (product catalog group) as the v2 API shows them; the
    /// referenced settings are given by guid and name.
    /// </summary>
    public class ProductCatalogGroupBase : EntityMetaBase
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public SelectableField EmailProfile { get; set; }

        public SelectableField Currency { get; set; }

        public ExternalReference HostName { get; set; }

        public SelectableField OrderNumberSeries { get; set; }

        public bool CustomersAsMembers { get; set; }

        public ExternalReference MemberGroup { get; set; }

        public ExternalReference MemberType { get; set; }

        /// <summary>
        /// A domain, member group or member type of the host, by the id the host gives it.
        /// </summary>
        public class ExternalReference
        {
            public string Guid { get; set; }
        }
    }
}
