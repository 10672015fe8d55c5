// Stands in for the RavenDB client's Raven.Client.Document types that the code calls: the document
// store (DocumentStore), its sessions, document queries and bulk inserts, all working on the
// in-process database (see Internal/InMemoryDatabase.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Raven.Abstractions.Commands;
using Raven.Abstractions.Data;
using Raven.Client.Connection;
using Raven.Client.Connection.Async;
using Raven.Client.Internal;
using Raven.Client.Linq;
using Raven.Client.Listeners;

namespace Raven.Client.Document
{
    /// <summary>
    /// What every store shares: it must be initialized before sessions are opened.
    /// </summary>
    public abstract class DocumentStoreBase : IDocumentStore
    {
        InMemoryDatabase _database;

        /// <summary>
        /// The name of the in-process database this store works on (null: its default database).
        /// </summary>
        internal abstract string DatabaseName(string database);

        internal InMemoryDatabase Database
        {
            get
            {
                if (_database == null)
                    throw new InvalidOperationException("You cannot open a session or access the database commands before initializing the document store. Did you forget calling Initialize()?");
                return _database;
            }
        }

        public IDocumentStore Initialize()
        {
            if (_database == null)
                _database = InMemoryDatabase.Named(DatabaseName(null));
            return this;
        }

        public IDocumentSession OpenSession()
        {
            return new DocumentSession(Database);
        }

        public BulkInsertOperation BulkInsert(string database = null, BulkInsertOptions options = null)
        {
            var target = database == null ? Database : InMemoryDatabase.Named(DatabaseName(database));
            return new BulkInsertOperation(target, options ?? new BulkInsertOptions());
        }

        public IDatabaseCommands DatabaseCommands
        {
            get { return new DatabaseCommands(Database); }
        }

        /// <summary>
        /// Disposing a store does nothing here, because there is no connection or cache to release;
        /// the real RavenDB store releases its resources when disposed.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// A store for a database on a server; here the server is the process, and every store with the
    /// same Url and DefaultDatabase sees the same documents.
    /// </summary>
    public class DocumentStore : DocumentStoreBase
    {
        public string Url { get; set; }

        public string DefaultDatabase { get; set; }

        internal override string DatabaseName(string database)
        {
            return "server:" + (Url ?? string.Empty).TrimEnd('/') + "/" + (database ?? DefaultDatabase ?? string.Empty);
        }
    }

    /// <summary>
    /// Session state: the entities loaded or stored (written by SaveChanges), deletes and deferred
    /// commands.
    /// </summary>
    public abstract class InMemoryDocumentSessionOperations : IDisposable
    {
        readonly Dictionary<object, string> _keysByEntity = new Dictionary<object, string>(ReferenceComparer.Instance);
        readonly Dictionary<string, object> _entitiesByKey = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> _deletedKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly List<ICommandData> _deferred = new List<ICommandData>();

        internal InMemoryDocumentSessionOperations(InMemoryDatabase database)
        {
            Database = database;
        }

        internal InMemoryDatabase Database { get; private set; }

        internal IDatabaseCommands DatabaseCommands
        {
            get { return new DatabaseCommands(Database); }
        }

        internal T LoadInternal<T>(string key)
        {
            if (key == null)
                return default(T);

            object tracked;
            if (_entitiesByKey.TryGetValue(key, out tracked))
                return tracked is T ? (T)tracked : default(T);

            if (_deletedKeys.Contains(key))
                return default(T);

            var stored = Database.Get(key);
            if (stored == null)
                return default(T);

            var entity = stored.ToObject(typeof(T));
            Track(stored.Key, entity);
            return (T)entity;
        }

        internal void StoreInternal(object entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            if (_keysByEntity.ContainsKey(entity))
                return;

            var key = Conventions.KeyFor(entity, Database);
            object previous;
            // A different instance already tracked under the same key is silently replaced by the
            // new one. RavenDB throws NonUniqueObjectException when a second object is associated
            // with an id the session already tracks.
            if (_entitiesByKey.TryGetValue(key, out previous))
                _keysByEntity.Remove(previous);
            Track(key, entity);
            _deletedKeys.Remove(key);
        }

        internal void DeleteInternal(object entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");

            string key;
            if (!_keysByEntity.TryGetValue(entity, out key))
                key = Conventions.ExistingKey(entity);
            if (key == null)
                throw new InvalidOperationException(entity + " is not associated with the session, cannot delete unknown entity instance");

            _keysByEntity.Remove(entity);
            _entitiesByKey.Remove(key);
            _deletedKeys.Add(key);
        }

        internal void DeferInternal(ICommandData[] commands)
        {
            _deferred.AddRange(commands);
        }

        /// <summary>
        /// Every tracked entity is written back, including loaded ones that were never changed.
        /// RavenDB compares each entity with the JSON it loaded and sends only those that changed,
        /// with the deletes and deferred commands, in one batch.
        /// </summary>
        public void SaveChanges()
        {
            foreach (var tracked in _entitiesByKey)
            {
                Database.Put(tracked.Key, tracked.Value);
            }
            foreach (var key in _deletedKeys)
            {
                Database.Delete(key);
            }
            foreach (var command in _deferred)
            {
                var executable = command as IExecutableCommand;
                if (executable == null)
                    throw new NotSupportedException("Command " + command.GetType().Name + " is not supported.");
                executable.Execute(Database);
            }
            _deletedKeys.Clear();
            _deferred.Clear();
        }

        void Track(string key, object entity)
        {
            _keysByEntity[entity] = key;
            _entitiesByKey[key] = entity;
        }

        public virtual void Dispose()
        {
        }
    }

    public partial class DocumentSession : InMemoryDocumentSessionOperations, IDocumentSession, IAdvancedSessionOperations
    {
        internal DocumentSession(InMemoryDatabase database) : base(database)
        {
        }

        public IRavenQueryable<T> Query<T>()
        {
            return new RavenQueryProvider<T>(this, null, new List<Action<IDocumentQueryCustomization>>()).Root();
        }

        public IRavenQueryable<T> Query<T>(string indexName)
        {
            return new RavenQueryProvider<T>(this, indexName, new List<Action<IDocumentQueryCustomization>>()).Root();
        }

        public T Load<T>(string id)
        {
            return LoadInternal<T>(id);
        }

        public T Load<T>(ValueType id)
        {
            return LoadInternal<T>(Conventions.KeyFor(typeof(T), id));
        }

        public T[] Load<T>(IEnumerable<string> ids)
        {
            return ids.Select(LoadInternal<T>).ToArray();
        }

        public void Store(object entity)
        {
            StoreInternal(entity);
        }

        public void Delete<T>(T entity)
        {
            DeleteInternal(entity);
        }

        public IAdvancedSessionOperations Advanced
        {
            get { return this; }
        }

        public void Defer(params ICommandData[] commands)
        {
            DeferInternal(commands);
        }
    }

    /// <summary>
    /// The text part of a query (see Internal/QueryText.cs for its form). Copies made with the copy
    /// constructor share the text with the original, so a subclass can rework the text of a query
    /// handed to it.
    /// </summary>
    public partial class DocumentQuery<T> : IDocumentQuery<T>, IDocumentQueryCustomization
    {
        protected readonly InMemoryDocumentSessionOperations theSession;
        protected readonly IDatabaseCommands theDatabaseCommands;
        protected readonly IAsyncDatabaseCommands theAsyncDatabaseCommands;
        protected readonly string indexName;
        protected readonly string[] fieldsToFetch;
        protected readonly string[] projectionFields;
        protected readonly IDocumentQueryListener[] queryListeners;
        protected readonly bool isMapReduce;
        protected StringBuilder queryText = new StringBuilder();

        public DocumentQuery(InMemoryDocumentSessionOperations session, IDatabaseCommands databaseCommands, IAsyncDatabaseCommands asyncDatabaseCommands, string indexName, string[] fieldsToFetch, string[] projectionFields, IDocumentQueryListener[] queryListeners, bool isMapReduce)
        {
            theSession = session;
            theDatabaseCommands = databaseCommands;
            theAsyncDatabaseCommands = asyncDatabaseCommands;
            this.indexName = indexName;
            this.fieldsToFetch = fieldsToFetch;
            this.projectionFields = projectionFields;
            this.queryListeners = queryListeners;
            this.isMapReduce = isMapReduce;
        }

        public DocumentQuery(DocumentQuery<T> other)
        {
            theSession = other.theSession;
            theDatabaseCommands = other.theDatabaseCommands;
            theAsyncDatabaseCommands = other.theAsyncDatabaseCommands;
            indexName = other.indexName;
            fieldsToFetch = other.fieldsToFetch;
            projectionFields = other.projectionFields;
            queryListeners = other.queryListeners;
            isMapReduce = other.isMapReduce;
            queryText = other.queryText;
        }

        internal string QueryText
        {
            get { return queryText.ToString(); }
        }

        public IDocumentQuery<T> AndAlso()
        {
            AppendOperator("AND");
            return this;
        }

        public IDocumentQuery<T> OrElse()
        {
            AppendOperator("OR");
            return this;
        }

        public IDocumentQuery<T> OpenSubclause()
        {
            AppendSpace();
            queryText.Append('(');
            return this;
        }

        public IDocumentQuery<T> CloseSubclause()
        {
            queryText.Append(')');
            return this;
        }

        public IDocumentQuery<T> WhereEquals(string fieldName, object value)
        {
            AppendSpace();
            queryText.Append(Internal.QueryText.EscapeField(fieldName)).Append(':').Append(Internal.QueryText.FormatValue(value));
            return this;
        }

        public IDocumentQuery<T> WhereBetweenOrEqual(string fieldName, object start, object end)
        {
            AppendSpace();
            queryText.Append(Internal.QueryText.EscapeField(fieldName)).Append(":[")
                .Append(Internal.QueryText.FormatRangeBound(start)).Append(" TO ")
                .Append(Internal.QueryText.FormatRangeBound(end)).Append(']');
            return this;
        }

        /// <summary>
        /// An operator at the start of the query or of a subclause has nothing to join, so it is left out.
        /// </summary>
        void AppendOperator(string op)
        {
            if (AtClauseStart())
                return;
            queryText.Append(' ').Append(op);
        }

        void AppendSpace()
        {
            if (!AtClauseStart())
                queryText.Append(' ');
        }

        bool AtClauseStart()
        {
            for (var i = queryText.Length - 1; i >= 0; i--)
            {
                if (!char.IsWhiteSpace(queryText[i]))
                    return queryText[i] == '(';
            }
            return true;
        }
    }

    /// <summary>
    /// Collects documents and writes them all to the database when disposed.
    /// </summary>
    public class BulkInsertOperation : IDisposable
    {
        readonly InMemoryDatabase _database;
        readonly BulkInsertOptions _options;
        readonly List<KeyValuePair<string, object>> _documents = new List<KeyValuePair<string, object>>();

        internal BulkInsertOperation(InMemoryDatabase database, BulkInsertOptions options)
        {
            _database = database;
            _options = options;
        }

        public string Store(object entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            var key = Conventions.KeyFor(entity, _database);
            if (!_options.CheckForUpdates && _database.Exists(key))
                throw new InvalidOperationException("Cannot insert document " + key + " because it already exists");
            _documents.Add(new KeyValuePair<string, object>(key, entity));
            return key;
        }

        public void Dispose()
        {
            // Documents reach the database only here, so nothing stored in the operation can be
            // loaded or queried before it is disposed. RavenDB's bulk insert sends documents to
            // the server in batches while they are being stored.
            foreach (var document in _documents)
            {
                _database.Put(document.Key, document.Value);
            }
            _documents.Clear();
        }
    }
}

namespace Raven.Client.Embedded
{
    using Raven.Client.Document;
    using Raven.Database.Config;

    /// <summary>
    /// A store running in the application's process. Every store with the same DataDirectory shares
    /// one in-memory database; nothing is written to the directory and no HTTP server is started
    /// (UseEmbeddedHttpServer and the configuration are kept as set).
    /// </summary>
    public class EmbeddableDocumentStore : DocumentStoreBase
    {
        public EmbeddableDocumentStore()
        {
            Configuration = new RavenConfiguration();
        }

        public string DataDirectory { get; set; }

        public bool UseEmbeddedHttpServer { get; set; }

        public RavenConfiguration Configuration { get; private set; }

        internal override string DatabaseName(string database)
        {
            return "embedded:" + (DataDirectory ?? string.Empty) + "/" + (database ?? string.Empty);
        }
    }
}
