// Part of the RavenDB client stand-in: the in-process database behind every document store. Documents
// are kept as JSON (Newtonsoft.Json) under case-insensitive keys, so loads hand out copies.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Indexing;

namespace Raven.Client.Internal
{
    /// <summary>
    /// Keeps each named database's documents in memory as JSON snapshots, with one shared instance
    /// per name across the process and an instance lock around each read and write of its document
    /// and index maps; StoredDocument turns a snapshot back into the stored type when that type
    /// fits the requested one, and DatabaseCommands passes index calls to the database.
    /// </summary>
    internal class StoredDocument
    {
        public string Key { get; set; }
        public Type ClrType { get; set; }
        public JObject Data { get; set; }

        public object ToObject(Type requested)
        {
            var type = requested.IsAssignableFrom(ClrType) ? ClrType : requested;
            return Data.ToObject(type, InMemoryDatabase.Serializer);
        }
    }

    internal interface IExecutableCommand
    {
        void Execute(InMemoryDatabase database);
    }

    internal class InMemoryDatabase
    {
        static readonly Dictionary<string, InMemoryDatabase> Databases = new Dictionary<string, InMemoryDatabase>(StringComparer.OrdinalIgnoreCase);

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        });

        readonly object _lock = new object();
        readonly Dictionary<string, StoredDocument> _documents = new Dictionary<string, StoredDocument>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, IndexDefinition> _indexes = new Dictionary<string, IndexDefinition>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// One database per name in the process, so stores pointing at the same place share documents.
        /// </summary>
        public static InMemoryDatabase Named(string name)
        {
            lock (Databases)
            {
                InMemoryDatabase database;
                if (!Databases.TryGetValue(name, out database))
                {
                    database = new InMemoryDatabase();
                    Databases[name] = database;
                }
                return database;
            }
        }

        public void Put(string key, object entity)
        {
            var document = new StoredDocument
            {
                Key = key,
                ClrType = entity.GetType(),
                Data = JObject.FromObject(entity, Serializer)
            };
            lock (_lock)
            {
                _documents[key] = document;
            }
        }

        public StoredDocument Get(string key)
        {
            lock (_lock)
            {
                StoredDocument document;
                return _documents.TryGetValue(key, out document) ? document : null;
            }
        }

        public bool Exists(string key)
        {
            lock (_lock)
            {
                return _documents.ContainsKey(key);
            }
        }

        public void Delete(string key)
        {
            if (key == null)
                return;
            lock (_lock)
            {
                _documents.Remove(key);
            }
        }

        /// <summary>
        /// The documents of a type's collection: those stored from that type (or one derived from it)
        /// or from a type of the same collection name.
        /// </summary>
        public IList<StoredDocument> Collection(Type type)
        {
            var tag = Conventions.TypeTag(type);
            lock (_lock)
            {
                return _documents.Values
                    .Where(x => type.IsAssignableFrom(x.ClrType) || Conventions.TypeTag(x.ClrType) == tag)
                    .OrderBy(x => x.Key, StringComparer.OrdinalIgnoreCase)
                    .ToList();
            }
        }

        /// <summary>
        /// The next free number for keys "prefix/n".
        /// </summary>
        public long NextIdentity(string prefix)
        {
            var start = prefix + "/";
            lock (_lock)
            {
                long max = 0;
                foreach (var key in _documents.Keys)
                {
                    long number;
                    if (key.StartsWith(start, StringComparison.OrdinalIgnoreCase) && long.TryParse(key.Substring(start.Length), out number) && number > max)
                        max = number;
                }
                return max + 1;
            }
        }

        public string PutIndex(string name, IndexDefinition definition, bool overwrite)
        {
            lock (_lock)
            {
                if (!overwrite && _indexes.ContainsKey(name))
                    throw new InvalidOperationException("Cannot put index: " + name + ", index already exists");
                // Only the definition is kept and nothing is built from it, unlike RavenDB, which
                // builds a put index and answers queries from it; queries here scan the stored
                // documents instead.
                _indexes[name] = definition;
                return name;
            }
        }

        public void DeleteIndex(string name)
        {
            lock (_lock)
            {
                _indexes.Remove(name);
            }
        }
    }

    internal class DatabaseCommands : Raven.Client.Connection.IDatabaseCommands
    {
        readonly InMemoryDatabase _database;

        public DatabaseCommands(InMemoryDatabase database)
        {
            _database = database;
        }

        public string PutIndex(string name, IndexDefinition indexDef, bool overwrite = false)
        {
            return _database.PutIndex(name, indexDef, overwrite);
        }

        public void DeleteIndex(string name)
        {
            _database.DeleteIndex(name);
        }
    }
}
