// Stands in for the Sitecore kernel's identifiers, versions, languages and the values a data provider hands its
// database (Sitecore.Data, Sitecore.Collections, Sitecore.Globalization).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitecore.Data
{
    /// <summary>An item's, template's or field's id: a Guid written as "{GUID}".</summary>
    public class ID
    {
        public static readonly ID Null = new ID(Guid.Empty);

        public ID(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; private set; }

        public static ID Parse(string value)
        {
            return new ID(new Guid(value));
        }

        public static bool TryParse(string value, out ID id)
        {
            Guid guid;
            id = Guid.TryParse(value, out guid) ? new ID(guid) : null;
            return id != null;
        }

        public override bool Equals(object obj)
        {
            return obj is ID && ((ID)obj).Guid == Guid;
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }

        public override string ToString()
        {
            return Guid.ToString("B").ToUpperInvariant();
        }
    }

    public class Version
    {
        public Version(int number)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }

    public class VersionUri
    {
        public VersionUri(Globalization.Language language, Version version)
        {
            Language = language;
            Version = version;
        }

        public Globalization.Language Language { get; private set; }

        public Version Version { get; private set; }
    }

    /// <summary>What a data provider tells its database of an item: its id, name, template and branch.</summary>
    public class ItemDefinition
    {
        public ItemDefinition(ID id, string name, ID templateID, ID branchId)
        {
            ID = id;
            Name = name;
            TemplateID = templateID;
            BranchId = branchId;
        }

        public ID ID { get; private set; }

        public string Name { get; private set; }

        public ID TemplateID { get; private set; }

        public ID BranchId { get; private set; }
    }

    /// <summary>The field values of one version of an item, by field id; an id is added once.</summary>
    public class FieldList
    {
        private readonly Dictionary<ID, string> _values = new Dictionary<ID, string>();

        public void Add(ID fieldId, string value)
        {
            _values.Add(fieldId, value);
        }

        /// <summary>The value of the field, or null when the list has none.</summary>
        public string this[ID fieldId]
        {
            get
            {
                string value;
                return _values.TryGetValue(fieldId, out value) ? value : null;
            }
        }

        public int Count
        {
            get { return _values.Count; }
        }

        public ID[] GetFieldIDs()
        {
            return _values.Keys.ToArray();
        }
    }

    /// <summary>The call of a database to its providers.</summary>
    public class CallContext
    {
        public CallContext(DataManager dataManager, int providerCount)
        {
            DataManager = dataManager;
            ProviderCount = providerCount;
        }

        public DataManager DataManager { get; private set; }

        public int ProviderCount { get; private set; }
    }

    public class DataManager
    {
        public DataManager(Database database)
        {
            Database = database;
        }

        public Database Database { get; private set; }
    }
}

namespace Sitecore.Collections
{
    using Sitecore.Data;

    public class IDList : List<ID>
    {
    }

    public class IdCollection : List<ID>
    {
    }

    public class VersionUriList : List<VersionUri>
    {
    }
}

namespace Sitecore.Globalization
{
    public class Language
    {
        private Language(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public static Language Parse(string name)
        {
            return new Language(name);
        }
    }
}
