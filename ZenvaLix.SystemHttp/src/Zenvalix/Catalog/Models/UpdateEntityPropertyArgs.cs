using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The field of an entity to store and its new value; CultureCode is null for a field that
    /// is not multilingual.
    /// </summary>
    public class UpdateEntityPropertyArgs
    {
        public Guid EntityGuid { get; set; }

        public Guid DefinitionFieldGuid { get; set; }

        public string CultureCode { get; set; }

        public string Value { get; set; }

        public IList<string> Selected { get; set; }
    }
}
