/*
 * Shared shape of a definition field in transit: flags, sort order, the field's own Guid, the Guid
 * of its DataType, and descriptions per culture. DefinitionExtractor copies each property onto a
 * DefinitionField and resolves DataTypeGuid to a stored DataType.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public abstract class BaseDefinitionFieldItem
    {
        public string Name { get; set; }
        public bool DisplayOnSite { get; set; }
        public bool Multilingual { get; set; }
        public bool RenderInEditor { get; set; }
        public bool Searchable { get; set; }
        public bool Deleted { get; set; }
        public int SortOrder { get; set; }
        public Guid Guid { get; set; }
        public Guid DataTypeGuid { get; set; }
        public List<DefinitionFieldDescriptionItem> Descriptions { get; set; }
    }
}
