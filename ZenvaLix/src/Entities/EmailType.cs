/*
 * Maps one row of the EmailTypes table to an object and saves it through a SubSonic repository.
 * Each instance picks its repository in Init: a shared static TestRepository when its connection
 * string is "test", otherwise a SubSonicRepository over its own database. The static query methods
 * instead build a fresh repository on each call through GetRepo. Property setters record changed
 * columns in a per-instance list that IsDirty reads. The table schema is cached in a static field
 * by the first instance to initialise. Add and Update stamp the created and modified audit fields,
 * Delete only sets the Deleted flag, and Destroy calls the repository's Delete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.ComponentModel;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Repository;
using SubSonic.Extensions;

namespace ZenvaLix.Entities {
    /// <summary>
    /// This is an ActiveRecord class which wraps the EmailTypes table.
    /// </summary>
    public class EmailType : IActiveRecord {
        #region Built-in testing
        private static IList<EmailType> _testItems;
        /// <summary>
        /// One repository is shared by all EmailType instances and static calls in test mode, and
        /// the Setup overloads write straight into its _items list.
        /// </summary>
        private static TestRepository<EmailType> _testRepo;
        public bool TestMode = false;
        public void SetIsLoaded(bool isLoaded) {
            this._isLoaded = isLoaded;
        }
        private static void SetTestRepo() {
            // The repository is created lazily, and an existing one is kept, so items from
            // successive Setup calls pile up until ResetTestRepo replaces the repository.
            EmailType._testRepo = EmailType._testRepo ?? new TestRepository<EmailType>(new ZenvaLixDB());
        }
        public static void ResetTestRepo() {
            EmailType._testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<EmailType> testlist) {
            SetTestRepo();
            // This replaces the repository's whole item list with the caller's list rather than
            // appending to it.
            EmailType._testRepo._items = testlist;
        }
        public static void Setup(EmailType item) {
            SetTestRepo();
            EmailType._testRepo._items.Add(item);
        }
        public static void Setup(int testItems) {
            SetTestRepo();
            // Setup(3), for example, appends three default instances. Each constructor runs Init,
            // which in test mode reuses this same repository.
            for (var i = 0; i < testItems; i++) {
                var item = new EmailType();
                EmailType._testRepo._items.Add(item);
            }
        }

        #endregion
        #region ' Init '
        private void Init() {
            // Test mode is chosen when the connection string equals "test", ignoring case; any
            // other string selects a real SubSonicRepository.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            // This list must exist before any property setter runs, because every setter adds to
            // it; each constructor reaches Init first.
            _dirtyColumns = new List<IColumn>();
            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<EmailType>(_db);
            }
            // tbl is static, so the first instance to initialise fixes the column list used by
            // every later instance's setters and Columns.
            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            // The record stays new until Add, Save or a successful Load clears the flag, which
            // steers Save toward an insert.
            _isNew = true;
        }
        #endregion
        private IRepository<EmailType> _repo;
        private static ITable tbl;
        #region Design Time Stuff
        ZenvaLixDB _db;
        bool _isNew, _isLoaded;
        List<IColumn> _dirtyColumns;
        #endregion
        #region ' .ctors '
        public EmailType() {
            _db = ZenvaLixDB.Instance;
            Init();
        }
        /// <summary>
        /// Uses the given database. An empty connection string falls back to the default database.
        /// </summary>
        public EmailType(string connectionString, string providerName) {
            // A null or empty connection string selects the shared Instance, and providerName is
            // then ignored.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
        public bool IsNew() {
            return _isNew;
        }
        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }
        public bool IsLoaded() {
            return _isLoaded;
        }
        public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }
        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }
        public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }
        /// <summary>
        /// This() runs first, so _repo is ready before Load. _isLoaded holds whatever the
        /// repository's Load reports, false when no row matched.
        /// </summary>
        public EmailType(Expression<Func<EmailType, bool>> expression) : this() {
            _isLoaded = _repo.Load(this, expression);
        }
        #endregion
        #region ' Message Producers '
        internal static IRepository<EmailType> GetRepo(string connectionString, string providerName) {
            // This runs before any database object is built, so every static query and the
            // relation loaders pass through it.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            // Here an empty connection string builds a new ZenvaLixDB rather than the shared
            // Instance used by the parameterless constructor. Test mode is read from db.TestMode
            // instead of comparing the connection string.
            var db = String.IsNullOrEmpty(connectionString) ? new ZenvaLixDB() : new ZenvaLixDB(connectionString, providerName);
            IRepository<EmailType> _repo;
            if (db.TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<EmailType>(db);

            }
            return _repo;
        }
        internal static IRepository<EmailType> GetRepo() {
            return GetRepo("", "");
        }
        public static EmailType SingleOrDefault(Expression<Func<EmailType, bool>> expression) {
            var repo = GetRepo();
            var results = repo.Find(expression);
            EmailType single = null;
            // When no row matches, null is returned. When several rows match, the first in list
            // order is returned and no error is raised.
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
        public static EmailType SingleOrDefault(Expression<Func<EmailType, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            EmailType single = null;
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
        public static bool Exists(Expression<Func<EmailType, bool>> expression, string connectionString, string providerName) {
            // The predicate is applied with Any on the repository's IQueryable, so the check is
            // built into the query rather than run over loaded objects.
            return All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(Expression<Func<EmailType, bool>> expression) {
            return All().Any(expression);
        }
        public static IList<EmailType> Find(Expression<Func<EmailType, bool>> expression) {
            var repo = GetRepo();
            // ToList runs the query at once and returns a detached list.
            return repo.Find(expression).ToList();
        }
        public static IList<EmailType> Find(Expression<Func<EmailType, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }
        public static IQueryable<EmailType> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }
        public static IQueryable<EmailType> All() {
            return GetRepo().GetAll();
        }
        /// <summary>
        /// Sorting and paging are left entirely to the repository's GetPaged. sortBy is passed
        /// through unchanged as a column name string.
        /// </summary>
        public static PagedList<EmailType> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<EmailType> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<EmailType> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<EmailType> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        #endregion
        #region ' Built-in Active Record Support '
        public string KeyName() {
            return "EmailTypeId";
        }
        public object KeyValue() {
            return this.EmailTypeId;
        }
        public void SetKeyValue(object value) {
            // A null or DBNull key, as an insert may return, leaves EmailTypeId unchanged.
            if (value != null && value != DBNull.Value) {
                // The repository may return the new key as another numeric type, for example a
                // decimal 42; ChangeTypeTo turns it into the int 42.
                var settable = value.ChangeTypeTo<int>();
                // The key is set by reflection on the property named by KeyName. The EmailTypeId
                // setter therefore runs and marks that column dirty.
                this.GetType().GetProperty(this.KeyName()).SetValue(this, settable, null);
            }
        }
        /// <summary>
        /// Gives an empty string when Name is null.
        /// </summary>
        public override string ToString() {
            return this.Name ?? String.Empty;
        }
        /// <summary>
        /// Two EmailType instances are equal when their keys are equal. Unsaved records all share
        /// key zero, so they compare equal. A null argument is not equal. GetHashCode is not overridden
        /// to match.
        /// </summary>
        public override bool Equals(object obj) {
            // The exact-type check means an instance of a derived type falls through to the base
            // object equality.
            if (obj != null && obj.GetType() == typeof(EmailType)) {
                var compare = (EmailType)obj;
                return compare.KeyValue().Equals(this.KeyValue());
            } else {
                return base.Equals(obj);
            }
        }
        /// <summary>
        /// The descriptor is simply the Name value, matching DescriptorColumn.
        /// </summary>
        public string DescriptorValue() {
            return this.Name.ToString();
        }
        public string DescriptorColumn() {
            return "Name";
        }
        public static string GetKeyColumn() {
            return "EmailTypeId";
        }
        public static string GetDescriptorColumn() {
            return "Name";
        }
        #endregion
        #region ' One/Many Lazy Loaders '
        /// <summary>
        /// Each read builds a new query through EmailContent's default repository, not this
        /// instance's database. Rows are matched on EmailTypeId, and the query runs when it is
        /// enumerated.
        /// </summary>
        public IQueryable<EmailContent> EmailContents {
            get {
                var repo = EmailContent.GetRepo();
                return repo.GetAll().Where(items => items.EmailTypeId == this._EmailTypeId);
            }
        }
        /// <summary>
        /// Each read works the same way as EmailContents, matching EmailTypeParameter rows on this
        /// record's key through the default repository.
        /// </summary>
        public IQueryable<EmailTypeParameter> EmailTypeParameters {
            get {
                var repo = EmailTypeParameter.GetRepo();
                return repo.GetAll().Where(items => items.EmailTypeId == this._EmailTypeId);
            }
        }
        #endregion
        #region ' Public Properties '
        public int EmailTypeId {
            get { return this._EmailTypeId; }
            set {
                this._EmailTypeId = value;
                // The cached schema is searched by column name. If tbl has no such column, the
                // value still changes but nothing is recorded as dirty.
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "EmailTypeId");
                if (col != null) {
                    // Columns are compared by name, so setting the same property twice records it
                    // only once in the dirty list.
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name)) {
                        this._dirtyColumns.Add(col);
                    }
                }
            }
        }
        private int _EmailTypeId;
        public string Name {
            get { return this._Name; }
            set {
                this._Name = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "Name");
                if (col != null) {
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name)) {
                        this._dirtyColumns.Add(col);
                    }
                }
            }
        }
        private string _Name;
        public string Description {
            get { return this._Description; }
            set {
                this._Description = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "Description");
                if (col != null) {
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name)) {
                        this._dirtyColumns.Add(col);
                    }
                }
            }
        }
        private string _Description;
        public DateTime CreatedOn {
            get { return this._CreatedOn; }
            set {
                this._CreatedOn = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "CreatedOn");
                if (col != null) {
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name)) {
                        this._dirtyColumns.Add(col);
                    }
                }
            }
        }
        private DateTime _CreatedOn;
        public string CreatedBy {
            get { return this._CreatedBy; }
            set {
                this._CreatedBy = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "CreatedBy");
                if (col != null) {
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name)) {
                        this._dirtyColumns.Add(col);
                    }
                }
            }
        }
        private string _CreatedBy;
        public DateTime ModifiedOn {
            get { return this._ModifiedOn; }
            set {
                this._ModifiedOn = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "ModifiedOn");
                if (col != null) {
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name)) {
                        this._dirtyColumns.Add(col);
                    }
                }
            }
        }
        private DateTime _ModifiedOn;
        public string ModifiedBy {
            get { return this._ModifiedBy; }
            set {
                this._ModifiedBy = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "ModifiedBy");
                if (col != null) {
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name)) {
                        this._dirtyColumns.Add(col);
                    }
                }
            }
        }
        private string _ModifiedBy;
        public bool Deleted {
            get { return this._Deleted; }
            set {
                this._Deleted = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "Deleted");
                if (col != null) {
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name)) {
                        this._dirtyColumns.Add(col);
                    }
                }
            }
        }
        private bool _Deleted;
        #endregion
        #region ' Query Helper '
        public DbCommand GetUpdateCommand() {
            // ModifiedOn is stamped with the current time only when the caller has not already set
            // it. The comparison ignores case.
            if (!this._dirtyColumns.Any(x => x.Name.ToLower() == "modifiedon")) {
                this.ModifiedOn = DateTime.Now;
            }
            // In test mode no SQL is generated, and a bare command from the data provider is
            // returned.
            return this.TestMode ? this._db.DataProvider.CreateCommand() : this.ToUpdateQuery(this._db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetInsertCommand() {
            return this.TestMode ? this._db.DataProvider.CreateCommand() : this.ToInsertQuery(this._db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetDeleteCommand() {
            return this.TestMode ? this._db.DataProvider.CreateCommand() : this.ToDeleteQuery(this._db.Provider).GetCommand().ToDbCommand();
        }
        #endregion
        #region ' Update '
        public void Update() {
            this.Update(this._db.DataProvider);
        }
        /// <summary>
        /// ModifiedBy and ModifiedOn are set before the dirty check, so the check always passes and
        /// the repository update runs even when the caller changed nothing. This overwrites any
        /// ModifiedBy a caller set before calling it.
        /// </summary>
        public void Update(IDataProvider provider) {
            // Both audit fields are stamped through their setters, so they also enter the dirty
            // list. The current user comes from a new ContentService on each call.
            this.ModifiedBy = new ZenvaLix.Content.ContentService().GetCurrentUser().Name;
            this.ModifiedOn = DateTime.Now;
            if (this._dirtyColumns.Count > 0) {
                this._repo.Update(this, provider);
            }
        }
        #endregion
        #region ' Add '
        public void Add() {
            Add(this._db.DataProvider);
        }
        #endregion
        #region ' Delete '
        public void Delete() {
            Delete(this._db.DataProvider);
        }
        #endregion
        #region ' Custom Add/Updates '
        public void Update(string username) {
            this.Update(username, this._db.DataProvider);
        }
        public void Update(string username, IDataProvider provider) {
            this.ModifiedBy = username;
            this.ModifiedOn = DateTime.Now;
            // Unlike Update(IDataProvider), this overload has no dirty check and always calls the
            // repository update.
            this._repo.Update(this, provider);
        }
        /// <summary>
        /// Stamps both created and modified fields with the same current user, then stores the key
        /// the database returned. The two DateTime.Now calls can differ by a tick. This overwrites
        /// any CreatedBy the caller set before calling it.
        /// </summary>
        public void Add(IDataProvider provider) {
            // Audit fields are stamped before the insert so that they are part of the inserted
            // row.
            this.CreatedOn = DateTime.Now;
            // CreatedBy and ModifiedBy each fetch the current user separately, through a new
            // ContentService.
            this.CreatedBy = new ZenvaLix.Content.ContentService().GetCurrentUser().Name;
            this.ModifiedOn = DateTime.Now;
            this.ModifiedBy = new ZenvaLix.Content.ContentService().GetCurrentUser().Name;
            // The repository's Add returns the generated key, which SetKeyValue converts and
            // stores. A null result leaves the key at zero.
            this.SetKeyValue(this._repo.Add(this, provider));
            // Clearing the flag here makes a later Save on this instance go to Update.
            this._isNew = false;
        }
        public void Add(string username) {
            this.Add(username, this._db.DataProvider);
        }
        public void Add(string username, IDataProvider provider) {
            this.CreatedOn = DateTime.Now;
            this.CreatedBy = username;
            this.ModifiedOn = DateTime.Now;
            this.ModifiedBy = username;
            this.SetKeyValue(this._repo.Add(this, provider));
            this._isNew = false;
        }
        public void Save() {
            this.Save(this._db.DataProvider);
        }
        public void Save(IDataProvider provider) {
            // The choice rests only on _isNew, not on whether the key is zero or the record was
            // loaded. A record built with new and given an existing key still goes through Add.
            if (this._isNew) {
                this.Add(provider);
            } else {
                // On this path Update stamps ModifiedBy from the current user and always finds
                // dirty columns, so the repository update runs.
                this.Update(provider);
            }
            this._isNew = false;
        }
        /// <summary>
        /// Like Save(IDataProvider), this overload clears the new flag, so a second call becomes
        /// an update.
        /// </summary>
        public void Save(string username, IDataProvider provider) {
            if (this._isNew) {
                this.Add(username, provider);
            } else {
                // The username given is written to ModifiedBy, and the update runs with no dirty
                // check.
                this.Update(username, provider);
            }
            this._isNew = false;
        }

        #endregion
        #region ' NO DELETE METHOD '
        public void Delete(IDataProvider provider) {
            // The row is kept and only its Deleted flag is set. The flag is then written through
            // an update, so queries through All or Find still return the row.
            this.Deleted = true;
            this._repo.Update(this, provider);
        }
        #endregion
        #region ' Static Methods '
        public static void Delete(Expression<Func<EmailType, bool>> expression) {
            var repo = GetRepo();
            // Every matching record is loaded into memory and flagged, then written back in one
            // batch update. With no matches an empty list is passed to Update.
            var items = repo.GetAll().Where(expression).ToList();
            items.ForEach(x => x.Deleted = true);
            repo.Update(items);
        }
        /// <summary>
        /// This takes a compiled Func rather than an expression tree, so how rows are matched is
        /// left to the repository's Delete overload.
        /// </summary>
        public static void Destroy(Func<EmailType, bool> expression) {
            var repo = GetRepo();
            repo.Delete(expression);
        }
        public static void Destroy(object key) {
            var repo = GetRepo();
            // The key goes to the repository's Delete on the default database. These static calls
            // never use an instance's own connection.
            repo.Delete(key);
        }
        public static void Destroy(object key, IDataProvider provider) {
            var repo = GetRepo();
            repo.Delete(key, provider);
        }
        public void Destroy() {
            // This instance's own repository is used, so the row is deleted in whatever database
            // or test repository this object was built with.
            this._repo.Delete(this.KeyValue());
        }
        #endregion
        #region ' Load from IDataReader '
        /// <summary>
        /// Loads the specified RDR.
        /// </summary>
        /// <param name="rdr">The RDR.</param>
        public void Load(IDataReader rdr) {
            // The reader is always closed after this call.
            this.Load(rdr, true);
        }
        /// <summary>
        /// Loads the specified RDR.
        /// </summary>
        /// <param name="rdr">The RDR.</param>
        /// <param name="closeReader">if set to <c>true</c> [close reader].</param>
        public void Load(IDataReader rdr, bool closeReader) {
            // Only the first row is consumed; any further rows are ignored.
            if (rdr.Read()) {
                try {
                    // SubSonic fills the properties from the reader's columns through the setters,
                    // so loaded columns also land in the dirty list.
                    rdr.Load(this);
                    this._isNew = false;
                    this._isLoaded = true;
                } catch {
                    // On a failed load the loaded flag is reset before the exception is rethrown,
                    // and the reader is left open on this path.
                    _isLoaded = false;
                    throw;
                }
            } else {
                // An empty reader leaves _isNew unchanged, so a later Save still inserts.
                this._isLoaded = false;
            }
            // The reader is disposed after a successful load or an empty read when closeReader is
            // true.
            if (closeReader) rdr.Dispose();
        }
        #endregion
    }
}
