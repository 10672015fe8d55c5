using System;
using System.Collections.Generic;

namespace ZenvaLix.Sitecore.Documents
{
    /// <summary>
    /// An item of the catalog as RavenDataBuilder keeps it in the RavenDB store ("ucItems/{Id}") and RavenDataProvider
    /// reads it back: its definition, its parent and its versions with their field values.
    /// </summary>
    public class UcItem
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid ParentId { get; set; }

        public Guid BranchId { get; set; }

        public Guid TemplateId { get; set; }

        public List<UcVersionUri> Versions { get; set; }
    }

    /// <summary>One version of an item in one language, with its field values by field id.</summary>
    public class UcVersionUri
    {
        public string Language { get; set; }

        public int Version { get; set; }

        public List<KeyValuePair<Guid, string>> FieldList { get; set; }
    }
}
