/*
 * Wraps rows of the zenvaLix_DefinitionType table as active records that can load, insert, update,
 * soft-delete and hard-delete themselves. In Init, each instance picks either a database-bound
 * SubSonic repository or a static in-memory test repository, depending on whether its connection
 * string is "test". Property setters record the columns they change in a per-instance dirty list,
 * and Update checks that list before writing. Static query helpers build a fresh repository on
 * each call through GetRepo, which runs the licensing check first. The first instance constructed
 * fetches a static table schema, which every instance's setters and Columns then share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.Common;
using System.Dynamic;
using SubSonic;
using SubSonic.Repository;
using SubSonic.Extensions;
using System.Linq.Expressions;
using System.Data;
using System.Web.Configuration;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Collections;

namespace ZenvaLix.Entities{
    /// <summary>
    /// This is an ActiveRecord class which wraps the Definitions table.
    /// </summary>
    [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_DefinitionType")]
    public class DefinitionType : IActiveRecord {
        /* TestMode flag is used to determine whether we instantiate the in memory collection, or the database-bound
         * SubSonic repository. It is set to True if the connection string is "test". 
         * */
        public bool TestMode; 
        #region Design Pattern Support for ActiveRecord
		
        static IList<DefinitionType> TestItems;
        /// <summary>
        /// Every instance and static helper in test mode uses this one store, so items added
        /// through Setup stay visible to all of them until ResetTestRepo replaces it.
        /// </summary>
        static TestRepository<DefinitionType> _testRepo;
        IRepository<DefinitionType> _repo;
        /// <summary>
        /// The first Init fills this schema once, and all instances share it afterwards. The
        /// property setters look their columns up here, so they rely on at least one instance
        /// having been constructed.
        /// </summary>
        static ITable tbl;
        ZenvaLixDB _db;
        int _DefinitionTypeId;
        string _Name;
        bool _Deleted;

	    public void SetIsLoaded(bool isLoaded){
            _isLoaded = isLoaded;
        }

        /// <summary>
        /// Creates the test repository only when none exists, so repeated calls keep the same item
        /// store.
        /// </summary>
        static void SetTestRepo() {
            _testRepo = _testRepo ?? new TestRepository<DefinitionType>(new ZenvaLixDB());
        }
        /// <summary>
        /// Drops the shared store and at once builds a new empty one, so later tests start without
        /// earlier items.
        /// </summary>
        public static void ResetTestRepo() {
            _testRepo = null;
            SetTestRepo();
        }
		/// <summary>
		/// Replaces the test store's item list with the caller's list object itself, so items the
		/// caller adds to that list afterwards also appear in the store.
		/// </summary>
		public static void Setup(List<DefinitionType> testlist) {
            SetTestRepo();
            _testRepo._items = testlist;
        }
        public static void Setup(DefinitionType item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        /// <summary>
        /// Adds the given number of default-constructed records. A count of zero or less adds
        /// nothing.
        /// </summary>
        public static void Setup(int testItems) {
            SetTestRepo();
            for (int i = 0; i < testItems; i++) {
                DefinitionType item = new DefinitionType(); 
                _testRepo._items.Add(item);
            }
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
        /// <summary>
        /// A record counts as dirty once any property setter has run, even if that setter wrote
        /// back the same value.
        /// </summary>
        public bool IsDirty() {
            return this._dirtyColumns.Count > 0;
        }
        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }

        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Built as the functions, that set fields as dirty are called.
        /// Used by update, to only update those columns. 
        /// </summary>
        List<IColumn> _dirtyColumns;

        /// <summary>
        /// A null or empty connection string reuses the shared ZenvaLixDB.Instance. Otherwise a new
        /// database object is built from the given string and provider name.
        /// </summary>
        public DefinitionType(string connectionString, string providerName) {
            if (String.IsNullOrEmpty(connectionString))
                _db = ZenvaLixDB.Instance;
            else
                _db = new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        /// <summary>
        /// Every constructor must run this. It sets TestMode from the provider's connection string,
        /// compared case-insensitively so "TEST" also counts. It also creates the dirty list the
        /// setters add to and picks the repository. Each new record starts marked as new, so Save
        /// inserts it until Add, Save or Load clears the flag.
        /// </summary>
        void Init() {
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<DefinitionType>(_db);
            }
            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            _isNew = true;
        }
        public DefinitionType() {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        /// <summary>
        /// Columns for the active record
        /// </summary>
        public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }
        

          /// <summary>
        /// Constructor that takes an Expression lamba for loading a basic ActiveRecord
        /// e.g. var record = new ZenvaLix.Entities.DefinitionType(x => x.Field == "SomeValue");
        /// </summary>
        /// <param name="expression">Expression filter</param>
        public DefinitionType(Expression<Func<DefinitionType, bool>> expression): this() {
            // The chained parameterless constructor has already set up _repo. The flag records
            // whether the repository found a matching row.
            _isLoaded = _repo.Load(this, expression);
        }
        /// <summary>
        /// Every static query and delete helper comes through here, so each one triggers the
        /// licensing check before any repository is built. Unlike the instance constructor, an
        /// empty connection string creates a new ZenvaLixDB instead of reusing the shared instance,
        /// and test mode is read from that database object.
        /// </summary>
        internal static IRepository<DefinitionType> GetRepo(string connectionString, string providerName) {
            LicensingService.AuthenticateLicense();

            ZenvaLixDB db;
            if (String.IsNullOrEmpty(connectionString))
                db = new ZenvaLixDB();
            else
                db = new ZenvaLixDB(connectionString, providerName);
            IRepository<DefinitionType> repo;
            if (db.TestMode) {
                SetTestRepo();
                repo = _testRepo;
            } else {
                repo = new SubSonicRepository<DefinitionType>(db);
            }
            return repo;

        }
        internal static IRepository<DefinitionType> GetRepo() {
            return GetRepo("", "");
        }
        #endregion

        #region Localized [MetaData]
        /// <summary>
        /// Returns null when nothing matches. With several matches it returns the first one the
        /// repository yields, without complaint, marked as loaded.
        /// </summary>
        public static DefinitionType SingleOrDefault(Expression<Func<DefinitionType, bool>> expression) {
            var repo = GetRepo();
            var results = repo.Find(expression);
            DefinitionType single = null;
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
        public static DefinitionType SingleOrDefault(Expression<Func<DefinitionType, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            DefinitionType single = null;
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
        /// <summary>
        /// Applies the predicate to the full query returned by All, so the filtering happens
        /// wherever that IQueryable is executed.
        /// </summary>
        public static bool Exists(Expression<Func<DefinitionType, bool>> expression, string connectionString, string providerName) {
            return DefinitionType.All(connectionString, providerName).Any<DefinitionType>(expression);
        }
        public static bool Exists(Expression<Func<DefinitionType, bool>> expression) {
            return DefinitionType.All().Any<DefinitionType>(expression);
        }
        public static IList<DefinitionType> Find(Expression<Func<DefinitionType, bool>> expression) {
            var repo = GetRepo();
            return repo.Find(expression).ToList();
        }
        public static IList<DefinitionType> Find(Expression<Func<DefinitionType, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }
        public static IQueryable<DefinitionType> All(string connectionString, string providerName) {
            return DefinitionType.GetRepo(connectionString, providerName).GetAll();
        }
        public static IQueryable<DefinitionType> All() {
            return DefinitionType.GetRepo().GetAll();
        }
        /// <summary>
        /// sortBy is passed to the repository unchanged. The overloads without it leave the
        /// ordering to the repository's default paging.
        /// </summary>
        public static PagedList<DefinitionType> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return DefinitionType.GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<DefinitionType> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return DefinitionType.GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<DefinitionType> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return DefinitionType.GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<DefinitionType> GetPaged(int pageIndex, int pageSize) {
            return DefinitionType.GetRepo().GetPaged(pageIndex, pageSize);
        }
        public string KeyName() { return "DefinitionTypeId"; }
        public object KeyValue() { return  DefinitionTypeId; }
        /// <summary>
        /// Null and DBNull leave the key untouched. Any other value is converted to Int32, so a
        /// long 42 returned by an insert becomes 42. The value is written through the
        /// DefinitionTypeId property, which also marks the key column dirty.
        /// </summary>
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value) {
                var convertedValue = value.ChangeTypeTo<System.Int32>();
                // Use reflection instead of accessing the property type directly to avoid IlGeneration exceptions
                this.GetType().GetProperty(KeyName()).SetValue(this, convertedValue, null);
            }
        }
        #endregion
		
		#region Foreign Keys
		
        #endregion


        // This is a read-only property (ie, it only has a getter.)
        public IQueryable<Definition> Definitions {
            // Builds a lazy query over the Definition rows whose DefinitionTypeId equals this
            // record's key. Nothing runs until the query is enumerated, and the filter reads the
            // key through this, so the key used is the one in effect at that time.
            get {
                var repo = Definition.GetRepo();

                // Override the where clause
                var all = repo.GetAll();
                var definitions = all.Where(items => items.DefinitionTypeId == this._DefinitionTypeId);

                return definitions;
            }
        }
       
        #region ' System Methods and Overrides '
        
        public override string ToString() {
            
            // Returns an empty string instead of null when Name is unset.
            return this.Name ?? String.Empty;
            
        }
        /// <summary>
        /// Two DefinitionType objects are equal when their keys are equal, for example two records
        /// with key 7 but different names. Any other object falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj != null && obj.GetType() == typeof(DefinitionType)) {
                DefinitionType compareTo = (DefinitionType)obj;
                return object.Equals(compareTo.KeyValue(), this.KeyValue());
            }
            return base.Equals(obj);
        }

        /// <summary>Get a string representation of this table row.</summary>
        public string DescriptorValue() {
            // Unlike ToString, this calls ToString on Name directly, so it throws when Name is
            // null.
            return this.Name.ToString();
        }
        public string DescriptorColumn() {
            return "Name";
        }
        public static string GetKeyColumn() {
            return "DefinitionTypeId";
        }
        public static string GetDescriptorColumn() {
            return "Name";
        }
        #endregion
		#region Update PropertyChanged Columns
		
		public int DefinitionTypeId
		{
			get { return this._DefinitionTypeId; }
			set
			{
				// Each setter stores the value first and only then touches the dirty list, so the
				// field changes even when no column is found.
				this._DefinitionTypeId = value;
				// Looks up this property's column in the shared schema. If the schema has no such
				// column, nothing is marked dirty and Update will not write this value.
				SubSonic.Schema.IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "DefinitionTypeId");
				if (col != null) {
                   // The name check keeps one entry per column, so setting the same property
                   // repeatedly leaves a single dirty entry.
                   if(!_dirtyColumns.Any(x => x.Name == col.Name))
                       _dirtyColumns.Add(col);
                }
				
			}
		}
		public string Name
		{
			get { return this._Name; }
			set
			{
				this._Name = value;
				SubSonic.Schema.IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Name");
				if (col != null) {
                   if(!_dirtyColumns.Any(x => x.Name == col.Name))
                       _dirtyColumns.Add(col);
                }
				
			}
		}
		public bool Deleted
		{
			get { return this._Deleted; }
			set
			{
				this._Deleted = value;
				SubSonic.Schema.IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Deleted");
				if (col != null) {
                   if(!_dirtyColumns.Any(x => x.Name == col.Name))
                       _dirtyColumns.Add(col);
                }
				
			}
		}

        #endregion

		#region Typed Columns

        #endregion
    #region Saving / Updating / Deleting / Database Functions
     
     #region Saving / Updating / Deleting / Database Commands
            public DbCommand GetUpdateCommand() {
                // In test mode no SQL is built. The provider's blank command is returned so
                // callers still get a DbCommand object.
                if (TestMode) {
                    return _db.DataProvider.CreateCommand();
                } else {
                    // Builds an UPDATE statement from this record's values through SubSonic and
                    // converts it to a provider command.
                    return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
                }
            }
            public DbCommand GetInsertCommand() {
                if (TestMode) {
                    return _db.DataProvider.CreateCommand();
                } else {
                    return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
                }
            }
            public DbCommand GetDeleteCommand() {
                if (TestMode) {
                    return _db.DataProvider.CreateCommand();
                } else {
                    return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
                }
            }
        #endregion

        public void Update() {
            Update(_db.DataProvider);
		}
        /// <summary>
        /// Updates the record, provided any column has been set, via l.e. prod.Name = "...". 
        /// </summary>
        /// <param name="provider">DataProvider to update via</param>
        public void Update(IDataProvider provider) {
     			// Does nothing when no setter has run, so a freshly loaded, unchanged record
     			// causes no write.
     			if (_dirtyColumns.Count > 0) {
				_repo.Update(this, provider);
            }
        }
		
        public void Add() {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider) {
            // The value the repository returns from the insert is taken as the new key. It is
            // assigned through SetKeyValue, which also marks the key column dirty.
            this.SetKeyValue(_repo.Add(this, provider));
            this._isNew = false;
        }
        /// <summary>
        /// Saves the record via update if it exists, otherwise via insert
        /// </summary>
        public void Save() {
            Save(_db.DataProvider);
        }

        /// <summary>
        /// Saves the record via update if it exists, otherwise via insert
        /// </summary>
        /// <param name="provider">The provider.</param>
        public void Save(IDataProvider provider) {
            // The choice rests only on the _isNew flag, not on whether a row with this key exists.
            // A record built with new and given an existing key is still inserted.
            if (this._isNew) {
                this.Add(provider);
            } else {
                this.Update(provider);
            }
            this._isNew = false;
        }
        
        /// <summary>
        /// Soft delete. It sets Deleted, which marks that column dirty, and then updates the row
        /// directly, without the dirty-count check that Update applies.
        /// </summary>
        public void Delete(IDataProvider provider){
			Deleted=true;
            _repo.Update(this, provider);
        }
        public void Delete(){
            this.Delete(_db.DataProvider);
        }
        /// <summary>
        /// Loads every matching row into memory, flags each one as deleted and writes them all back
        /// in one repository update. The rows stay in the table.
        /// </summary>
        public static void Delete(Expression<Func<DefinitionType, bool>> expression) {
            var repo = GetRepo();
            var rules = repo.GetAll().Where(expression).ToList();
			foreach(var x in rules){
				x.Deleted=true;
			}
			repo.Update(rules);
        }
        /// <summary>
        /// Unlike Delete, the Destroy methods remove rows through the repository's Delete instead
        /// of flagging them.
        /// </summary>
        public static void Destroy(Func<DefinitionType, bool> expression) {
            var repo = GetRepo();
            repo.Delete(expression);
        }
        public static void Destroy(object key) {
            var repo = GetRepo();
            repo.Delete(key);
        }
        /// <summary>
        /// The repository comes from GetRepo with the default connection. Only the delete itself
        /// goes through the given provider.
        /// </summary>
        public static void Destroy(object key, IDataProvider provider) {
            var repo = GetRepo();
            repo.Delete(key, provider);
        }
        /// <summary>
        /// Removes this record by its current key through the instance's own repository.
        /// </summary>
        public void Destroy() {
            _repo.Delete(this.KeyValue());
        }
        #endregion ' SubSonic Support '
        
        
        
        #region ' Load from IDataReader '
        /// <summary>
        /// Loads the record from an open IDataReader. Do not use with SimpleRepository (POCOs)
        /// </summary>
        /// <param name="rdr">An open IDataReader</param>
        public void Load(IDataReader rdr) {
            this.Load(rdr, true);
        }
        /// <summary>
        /// Loads the record from an open IDataReader. Do not use with SimpleRepository (POCOs)
        /// </summary>
        /// <param name="rdr">An open IDataReader</param>
        ///<param name="closeReader">Closes the IDataReader if set as true</param>
        public void Load(IDataReader rdr, bool closeReader) {
            // Only the first row of the reader is consumed. An empty reader leaves the record
            // unloaded and still marked as new.
            if (rdr.Read()) {
                try {
                    rdr.Load(this); // SubSonic extension
                    _isNew = false;
                    _isLoaded = true;
                } catch {
                    _isLoaded = false;
                    // The record is left marked unloaded, and the rethrown exception skips the
                    // dispose below even when closeReader is true.
                    throw;
                }
            } else {
                _isLoaded = false;
            }
            //cleanup
            if (closeReader) rdr.Dispose();
        }

        #endregion
    
    
    }
}
