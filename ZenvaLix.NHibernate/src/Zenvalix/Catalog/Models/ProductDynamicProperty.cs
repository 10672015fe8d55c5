using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// One custom property row of a product with its field's options and data type settings,
    /// before it is turned into a <see cref="DynamicPropertyBase"/>.
    /// </summary>
    public class ProductDynamicProperty
    {
        public Guid ProductGuid { get; set; }

        public int DefinitionId { get; set; }

        public Guid DefinitionFieldGuid { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public int SortOrder { get; set; }

        public string BuiltInEditor { get; set; }

        public IEnumerable<KeyValuePair<Guid, string>> Options { get; set; }

        public IEnumerable<KeyValuePair<string, string>> Properties { get; set; }
    }
}
