/*
 * Maps one row of an admin tab table to an active-record object. Static methods build a repository
 * on each call to query, page, find or delete rows, while instance methods add, update, save,
 * delete or load a single row. Each instance picks a test repository or a SubSonic repository from
 * its database's connection string in Init. All instances share one static table schema, fetched
 * by whichever instance is built first. Property setters record changed columns in a per-instance
 * dirty list that Update checks before writing, and Save chooses Add or Update from the new flag,
 * which Add, Save and a successful Load clear.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using SubSonic;
using SubSonic.Repository;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Linq.Expressions;
using SubSonic.Extensions;
namespace ZenvaLix.Entities{
    public class AdminTab: IActiveRecord
    {
        // Test mode
        public bool TestMode;
        private static IList<AdminTab> TestItems;
        /// <summary>
        /// Shared by all instances and, in test mode, by the static query methods; SetTestRepo
        /// creates it lazily and the Setup methods fill its items before queries run.
        /// </summary>
        private static TestRepository<AdminTab> _testRepo;

        // Standard mode
        private IRepository<AdminTab> _repo;
        /// <summary>
        /// Static, so the schema fetched through the first instance's repository serves every later
        /// instance whatever connection it uses; every property setter looks up its column name
        /// here.
        /// </summary>
        private static ITable tbl;
        private bool _isNew;
        private bool _isLoaded;
        /// <summary>
        /// Holds each column whose setter has run, at most once per column name; IsDirty and Update
        /// read it.
        /// </summary>
        private List<IColumn> _dirtyColumns;

        // Shared
        ZenvaLixDB _db;
        int _AdminTabId;
        string _VirtualPath;
        int _AdminPageId;
        int _SortOrder;
        bool _MultiLingual;
        string _ResouceKey;
        bool _HasSaveButton;
        bool _HasDeleteButton;
        bool _Enabled;

        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        }

        private static void SetTestRepo() {
            // Keeps an existing test repository, so items added by Setup stay visible to later
            // instances and GetRepo calls.
            _testRepo = _testRepo ?? new TestRepository<AdminTab>(new ZenvaLixDB());
        }
        public static void ResetTestRepo() {
            // Clearing first forces SetTestRepo to build a fresh, empty repository.
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<AdminTab> testlist) {
            SetTestRepo();
            // Assigns the caller's list reference as the items, so later changes to that list show
            // up in test queries.
            _testRepo._items = testlist;
        }
        public static void Setup(AdminTab item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        public static void Setup(int testItems) {
            SetTestRepo();
            // Adds testItems instances with every field at its default, such as AdminTabId 0; a
            // zero or negative count adds none.
            for(int i = 0; i < testItems; i++) {
                AdminTab item = new AdminTab();
                _testRepo._items.Add(item);
            }
        }
        public bool IsNew() { return _isNew; }
        public void SetIsNew(bool isNew) { _isNew = isNew; }
        public bool IsLoaded() { return _isLoaded; }
        public bool IsDirty() { return _dirtyColumns.Count > 0; }
        public List<IColumn> GetDirtyColumns() { return _dirtyColumns; }
        public AdminTab(string connectionString, string providerName) {
            // A null or empty connection string reuses the shared ZenvaLixDB.Instance instead of
            // creating a new database object.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
        private void Init () {
            // Test mode is on only when the connection string is the word test, in any letter
            // case.
            TestMode = _db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if(TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<AdminTab>(_db);
            }
            // Only the first instance to reach here sets the shared schema.
            if(tbl == null) {
                tbl = _repo.GetTable();
            }
            // Stays true until Add, Save or a successful Load clears it, and while true Save calls
            // Add.
            _isNew = true;
        }
        public AdminTab() {
            _db = ZenvaLixDB.Instance;
            Init();
        }
        public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }
        public AdminTab(Expression<Func<AdminTab, bool>> expression) : this() {
            // Runs the parameterless constructor first so _repo exists, then hands this object and
            // the filter to the repository's Load and stores its result as the loaded flag.
            _isLoaded = _repo.Load(this, expression);
        }
        internal static IRepository<AdminTab> GetRepo(string connectionString, string providerName) {
            // Runs before a repository is built, so it precedes every static find, query, paging
            // and delete call.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            // Unlike the constructors, an empty connection string here builds a new default
            // ZenvaLixDB rather than reusing the shared instance.
            if(String.IsNullOrEmpty(connectionString)) {
                db = new ZenvaLixDB();
             } else {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<AdminTab> repo;
            //are we testing?
            if(db.TestMode) {
                 SetTestRepo();
                 repo = _testRepo;
            } else {
                repo = new SubSonicRepository<AdminTab>(db);
            }
            return repo;
        }
internal static IRepository<AdminTab> GetRepo() {
            // Empty strings select the default database in the two-argument overload.
            return GetRepo("","");
        }
        public static AdminTab SingleOrDefault(Expression<Func<AdminTab, bool>> expression) {
            var repo = GetRepo();
            var results = repo.Find(expression);
            AdminTab single=null;
            // When the filter matches several rows the first is returned, and when none match the
            // result is null; only a returned object is flagged as loaded.
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
        public static AdminTab SingleOrDefault(Expression<Func<AdminTab, bool>> expression,
            string connectionString, string providerName) {
            var repo = GetRepo(connectionString,providerName);
            var results = repo.Find(expression);
            AdminTab single=null;
            // Same first-or-null rule as the overload above, against the given connection.
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
public static bool Exists(Expression<Func<AdminTab, bool>> expression, string connectionString, string providerName) {
            // Tests the filter with Any over the queryable from All instead of loading a list.
            return All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(Expression<Func<AdminTab, bool>> expression) {
            return All().Any(expression);
        }
        public static IList<AdminTab> Find(Expression<Func<AdminTab, bool>> expression) {
            var repo = GetRepo();
            // ToList runs the query here, so callers get a list rather than a query.
            return repo.Find(expression).ToList();
        }
        public static IList<AdminTab> Find(Expression<Func<AdminTab, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString,providerName);
            return repo.Find(expression).ToList();
        }


			public static IQueryable<AdminTab> All(string connectionString, string providerName) {
				// Callers can compose further LINQ operators on the returned IQueryable.
				return GetRepo(connectionString, providerName).GetAll();
			}

			public static IQueryable<AdminTab> All() {
				return GetRepo().GetAll();
			}

			public static PagedList<AdminTab> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
				// Passes sortBy, pageIndex and pageSize unchanged to the repository's paging.
				return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
			}
			public static PagedList<AdminTab> GetPaged(string sortBy, int pageIndex, int pageSize) {
				return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
			}

			public static PagedList<AdminTab> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
				// Same paging without a sort column.
				return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
			}
			public static PagedList<AdminTab> GetPaged(int pageIndex, int pageSize) {
				return GetRepo().GetPaged(pageIndex, pageSize);
			} 



        public string KeyName() { return "AdminTabId"; }
        public object KeyValue() { return AdminTabId; }
        public void SetKeyValue(object value) {  
                // Null and DBNull are ignored and the key stays as it is; otherwise the value is
                // converted to int and written through the AdminTabId property found by
                // reflection, so that setter also marks the column dirty. For example, an Add that
                // returns 42 sets AdminTabId to 42.
                if(value != null && value != DBNull.Value) {
                    var convertedValue = value.ChangeTypeTo<int>();
                    GetType().GetProperty(KeyName()).SetValue(this,convertedValue,null);
                }
            }
        
        public override string ToString() {
             // A null VirtualPath is shown as an empty string.
             return VirtualPath ?? String.Empty;
        }
        public override bool Equals(object obj) {
            // Two AdminTab objects are equal when their AdminTabId values match, so two unsaved
            // tabs with key 0 compare equal; other types fall back to reference equality.
            if(obj != null && obj.GetType() == typeof(AdminTab)) {
                var compare = (AdminTab)obj;
                return compare.KeyValue().Equals(KeyValue());
            }
            return base.Equals(obj);
        }
        public string DescriptorValue() {
            return VirtualPath.ToString();
        }
        public string DescriptorColumn() {
            return "VirtualPath";
        }
        public static string GetKeyColumn() {
            return "AdminTabId";
        }
        public static string GetDescriptorColumn() {
            return "VirtualPath";
        }

        /// <summary>
        /// Returns a list of AdminPage ActiveRecord objects related to this AdminTab
        /// </summary>
        public IQueryable<AdminPage> AdminPages {
            get {
                var repo = AdminPage.GetRepo();
                // Matches AdminPage rows on this tab's AdminPageId; each access builds a new
                // repository and query.
                return repo.GetAll().Where(items => items.AdminPageId == this._AdminPageId);
            }
        }
	  
        public int AdminTabId {
            get { return _AdminTabId; }
            set {
                _AdminTabId = value;
                // Any assignment, even of an unchanged value, marks the column. A name missing
                // from the shared schema is not tracked, and the Any check keeps each column in
                // the list only once; every setter below follows the same pattern.
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "AdminTabId");
                if(col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	  
        public string VirtualPath {
            get { return _VirtualPath; }
            set {
                _VirtualPath = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "VirtualPath");
                if(col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	  
        public int AdminPageId {
            get { return _AdminPageId; }
            set {
                _AdminPageId = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "AdminPageId");
                if(col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	  
        public int SortOrder {
            get { return _SortOrder; }
            set {
                _SortOrder = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "SortOrder");
                if(col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	  
        public bool MultiLingual {
            get { return _MultiLingual; }
            set {
                _MultiLingual = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "MultiLingual");
                if(col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	  
        public string ResouceKey {
            get { return _ResouceKey; }
            set {
                _ResouceKey = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "ResouceKey");
                if(col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	  
        public bool HasSaveButton {
            get { return _HasSaveButton; }
            set {
                _HasSaveButton = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "HasSaveButton");
                if(col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	  
        public bool HasDeleteButton {
            get { return _HasDeleteButton; }
            set {
                _HasDeleteButton = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "HasDeleteButton");
                if(col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	  
        public bool Enabled {
            get { return _Enabled; }
            set {
                _Enabled = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "Enabled");
                if(col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }

     

    
        public DbCommand GetUpdateCommand() {
            // In test mode a blank command from the provider is returned instead of SQL built from
            // this object.
            if(this.TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            else {
                // Builds the UPDATE from this object's current field values through the provider's
                // query builder.
                return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }
        public DbCommand GetInsertCommand() {
            if(this.TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            else {
                return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }
        public DbCommand GetDeleteCommand() {
            if(this.TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            else {
                return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }
	    
        public void Update() {
            Update(_db.DataProvider);
        }

        public void Update(IDataProvider provider) {
            // Skips the repository call when no setter has run, so an object with no changed
            // columns causes no write.
            if(_dirtyColumns.Count > 0) {
                _repo.Update(this, provider);
            }
        }

        public void Add() {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider) {
            // The repository's return value is taken as the new key through SetKeyValue; a null
            // result leaves AdminTabId unchanged.
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }

        public void Save() {
            Save(_db.DataProvider);
        }

        public void Save(IDataProvider provider) {
            if(_isNew) {
                Add(provider);
            }
            else{
                Update(provider);
            }
            // Clearing the flag after either branch makes the next Save an update.
            _isNew = false;
        }

        public void Delete(IDataProvider provider) {
            // Deletes the row whose key is this object's current AdminTabId.
            _repo.Delete(KeyValue());
        }

        public void Delete() {
            this.Delete(_db.DataProvider);
        }

        public static void Delete(Expression<Func<AdminTab, bool>> expression) {
            var repo = GetRepo();
            // Removes every row matching the filter through a repository on the default
            // connection.
            repo.DeleteMany(expression);
        }

        public void Load(IDataReader rdr) {
            // Disposes the reader after the read.
            Load(rdr, true);
        }
        public void Load(IDataReader rdr, bool closeReader) {
            // Reads one row only; any further rows in the reader are left unread.
            if(rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                } catch {
                    _isLoaded = false;
                    throw;
                }
            } else {
                // An empty reader marks the object not loaded and leaves the new flag as it was.
                _isLoaded = false;
            }

            if(closeReader)
                rdr.Dispose();
        }
    }
}
