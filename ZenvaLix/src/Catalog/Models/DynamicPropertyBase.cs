namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One custom property value of an entity: the field it belongs to, its editor, its raw value
    /// and the Guids of the options the value selects.
    /// </summary>
    public class DynamicPropertyBase
    {
        public Guid Guid { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid DefinitionFieldGuid { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public string Editor { get; set; }

        public IList<Guid> Selected { get; set; }
    }
}
