using System;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// Request body of creating a store, and what the new store is built from; DomainId is null
    /// for the default domain.
    /// </summary>
    public class CreateStoreRequest
    {
        public string Name { get; set; }

        public Guid DefinitionGuid { get; set; }

        public string DomainId { get; set; }
    }
}
