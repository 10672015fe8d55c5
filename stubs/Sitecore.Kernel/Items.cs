// Stands in for the Sitecore kernel's items, media items and templates (Sitecore.Data.Items, Sitecore.Data.Templates)
// and the ids of the host's own items and templates (Sitecore.ItemIDs, Sitecore.TemplateIDs).
using System;
using System.Collections.Generic;
using System.Linq;
using Sitecore.Data.Templates;

namespace Sitecore
{
    public static class ItemIDs
    {
        public static readonly Data.ID RootID = Data.ID.Parse("{11111111-1111-1111-1111-111111111111}");
    }

    public static class TemplateIDs
    {
        public static readonly Data.ID Template = Data.ID.Parse("{AB86861A-6030-46C5-B394-E8F99E8B87DB}");
        public static readonly Data.ID TemplateField = Data.ID.Parse("{455A3E98-A627-4B40-8035-E683A0331AC7}");
        public static readonly Data.ID TemplateFolder = Data.ID.Parse("{0437FEE2-44C9-46A6-ABE9-28858D9FEE8C}");
        public static readonly Data.ID Folder = Data.ID.Parse("{A87A00B1-E6DB-45AB-8B54-636FEC3B5523}");
    }
}

namespace Sitecore.Data.Items
{
    /// <summary>One version of an item as its database read it; its fields are named by its template.</summary>
    public class Item
    {
        private readonly FieldList _fields;

        public Item(ItemDefinition definition, FieldList fields, Database database)
        {
            Definition = definition;
            _fields = fields;
            Database = database;
        }

        internal ItemDefinition Definition { get; private set; }

        public ID ID
        {
            get { return Definition.ID; }
        }

        public string Name
        {
            get { return Definition.Name; }
        }

        public ID TemplateID
        {
            get { return Definition.TemplateID; }
        }

        public Database Database { get; private set; }

        public Template Template
        {
            get { return Database.GetTemplate(TemplateID); }
        }

        public Item Parent
        {
            get { return Database.GetParent(this); }
        }

        public IEnumerable<Item> Children
        {
            get { return Database.GetChildren(this); }
        }

        public ItemPath Paths
        {
            get { return new ItemPath(this); }
        }

        /// <summary>The value of a field, "" when the item has none.</summary>
        public string this[ID fieldId]
        {
            get { return _fields[fieldId] ?? ""; }
        }

        /// <summary>The value of a field by its id or by its name in the item's template.</summary>
        public string this[string fieldName]
        {
            get
            {
                ID id;
                if (ID.TryParse(fieldName, out id))
                    return this[id];
                var field = Template == null ? null : Template.Fields.FirstOrDefault(x => string.Equals(x.Name, fieldName, StringComparison.OrdinalIgnoreCase));
                return field == null ? "" : this[field.ID];
            }
        }
    }

    public class ItemPath
    {
        private readonly Item _item;

        public ItemPath(Item item)
        {
            _item = item;
        }

        /// <summary>The names from the root down, e.g. "/sitecore/media library/shirt".</summary>
        public string FullPath
        {
            get
            {
                var parent = _item.Parent;
                return (parent == null ? "" : parent.Paths.FullPath) + "/" + _item.Name;
            }
        }
    }

    /// <summary>An item of the media library: its file's extension is its "Extension" field.</summary>
    public class MediaItem
    {
        public MediaItem(Item item)
        {
            InnerItem = item;
        }

        public Item InnerItem { get; private set; }

        public string Extension
        {
            get { return InnerItem["Extension"]; }
        }

        /// <summary>The item's path below /sitecore/media library, e.g. "/shirt".</summary>
        public string MediaPath
        {
            get
            {
                const string library = "/sitecore/media library";
                var path = InnerItem.Paths.FullPath;
                return path.StartsWith(library, StringComparison.OrdinalIgnoreCase) ? path.Substring(library.Length) : path;
            }
        }

        public static implicit operator MediaItem(Item item)
        {
            return item == null ? null : new MediaItem(item);
        }
    }

    public class ItemChanges
    {
    }
}

namespace Sitecore.Data.Templates
{
    public class Template
    {
        public Template(ID id, string name, TemplateField[] fields)
        {
            ID = id;
            Name = name;
            Fields = fields;
        }

        public ID ID { get; private set; }

        public string Name { get; private set; }

        public TemplateField[] Fields { get; private set; }
    }

    public class TemplateField
    {
        public TemplateField(ID id, string name)
        {
            ID = id;
            Name = name;
        }

        public ID ID { get; private set; }

        public string Name { get; private set; }
    }

    public class TemplateCollection : List<Template>
    {
    }
}
