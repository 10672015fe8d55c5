using System;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of creating a catalog in a store.
    /// </summary>
    public class CreateCatalogRequest
    {
        public string Name { get; set; }

        public Guid StoreGuid { get; set; }

        public Guid DefinitionGuid { get; set; }

        public int SortOrder { get; set; }
    }
}
