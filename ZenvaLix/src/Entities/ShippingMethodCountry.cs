/*
 * Represents one row linking a shipping method to a country as an active record over a SubSonic
 * repository. Each instance picks its repository in Init: the shared static test repository when
 * its connection string is "test", otherwise a SubSonicRepository over its database. It keeps that
 * repository for Add, Update and Delete. Property setters record changed columns, looked up in a
 * table schema shared by every instance, and Update writes only when that list is non-empty.
 * Static query methods build a new repository on each call through GetRepo, which calls the
 * licensing check first, and return queries, lists or pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.Common;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Query;
using SubSonic.Extensions;
using SubSonic.Repository;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities
{
    public class ShippingMethodCountry:IActiveRecord 
    {
        /// <summary>
        /// This static list is declared but not read or written by any member shown here; test data
        /// lives in _testRepo._items instead.
        /// </summary>
        static IList<ShippingMethodCountry> TestItems;
        /// <summary>
        /// This test repository is shared by every instance and every static call that runs in test
        /// mode, so items added through Setup are visible to all of them until ResetTestRepo
        /// replaces it.
        /// </summary>
        static TestRepository<ShippingMethodCountry> _testRepo;
        public bool TestMode;
        IRepository<ShippingMethodCountry> _repo;
        public void SetIsLoaded(bool isLoaded) {
            _isLoaded = isLoaded;
        }
        /// <summary>
        /// This creates the repository only when none exists, so repeated Setup calls keep adding
        /// to the same item list.
        /// </summary>
        static void SetTestRepo() {
                _testRepo = _testRepo ?? new TestRepository<ShippingMethodCountry>(new ZenvaLixDB()); 
        }
        /// <summary>
        /// Clearing the field before SetTestRepo forces a new, empty repository to be built, and
        /// all earlier Setup data is dropped.
        /// </summary>
        public static void ResetTestRepo() {
          _testRepo=null;
            SetTestRepo();
        
        }
        /// <summary>
        /// This replaces the repository's item list with the caller's list object, so later
        /// Setup(item) calls add into that same list.
        /// </summary>
        public static void Setup(List<ShippingMethodCountry> testlist) { 
            SetTestRepo();
            _testRepo._items=testlist;
        }
        public static void Setup(ShippingMethodCountry item) { 
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        /// <summary>
        /// This adds testItems default records; each has CountryId and ShippingMethodId of 0. Zero
        /// or a negative count adds nothing.
        /// </summary>
        public static void Setup(int testItems) { 
            SetTestRepo();
            for(int i = 0; i < testItems; i++){
                var itm = new ShippingMethodCountry();
                _testRepo._items.Add(itm);
            }
        }
        
        public bool IsNew() {
            return _isNew;
        }
        
        public void SetIsNew(bool isNew) {
            _isNew=isNew;
        }
        
        
        public bool IsLoaded()  {
          return _isLoaded;
        }
        
        /// <summary>
        /// A record counts as dirty as soon as any key setter has run once. The setters only ever
        /// add to the list, and no member of this class removes anything from it.
        /// </summary>
        public bool IsDirty() {
            return this.GetDirtyColumns().Count > 0;
        }

        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }

        /// <summary>
        /// An empty or null connection string falls back to the shared ZenvaLixDB.Instance instead
        /// of opening a new database object.
        /// </summary>
        public ShippingMethodCountry(string connectionString, string providerName) {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init() {
            // Test mode is chosen only when this record's database connection string equals "test",
            // ignoring case.
            TestMode=_db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if(TestMode){
                SetTestRepo();
                _repo=_testRepo;
            }else {
                _repo=new SubSonicRepository<ShippingMethodCountry>(_db);
            }
                // The schema is cached in a static field, so only the first instance fetches it,
                // and every later instance reuses that table whatever its own repository is.
                if(tbl==null) {
                    tbl=_repo.GetTable();
                }
                // Every constructor path passes through here, so a fresh object counts as new
                // until Add, Save or a successful Load clears the flag.
                _isNew = true;
        }

        public ShippingMethodCountry() {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }

        /// <summary>
        /// The parameterless constructor runs first so that _repo is set. _isLoaded then takes the
        /// repository's answer to whether a row matched the expression.
        /// </summary>
        public ShippingMethodCountry(Expression<Func<ShippingMethodCountry, bool>> expression) : this() {
            _isLoaded = _repo.Load(this, expression);
        }

        internal static IRepository<ShippingMethodCountry> GetRepo(string connectionString, string providerName) {
            LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            
            if(String.IsNullOrEmpty(connectionString)) {
                db = new ZenvaLixDB();
            } else {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<ShippingMethodCountry> _repo;
            // Here test mode follows the ZenvaLixDB built for this call, not the shared instance
            // that instances use in Init.
            if(db.TestMode) {
                SetTestRepo();
                _repo=_testRepo;
            } else {
                _repo = new SubSonicRepository<ShippingMethodCountry>(db);
            }
            return _repo;
        }

        internal static IRepository<ShippingMethodCountry> GetRepo() {
            return GetRepo("", "");
        }

        /// <summary>
        /// This returns the first match rather than requiring exactly one. With two matching rows,
        /// the first in the repository's order is returned and marked loaded. With none, the result
        /// is null.
        /// </summary>
        public static ShippingMethodCountry SingleOrDefault(Expression<Func<ShippingMethodCountry, bool>> expression) {
            var repo = GetRepo();
            var results = repo.Find(expression);
            if(results.Count() > 0) {
                 var first =  results.ToList()[0];
            first.SetIsLoaded(true);
            return first;
            }
             
            return null;
        }

        public static ShippingMethodCountry SingleOrDefault(Expression<Func<ShippingMethodCountry, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            if(results.Count() > 0) {
                 var first =  results.ToList()[0];
            first.SetIsLoaded(true);
            return first;
            }
             
            return null;
        }

        /// <summary>
        /// Existence is tested by applying the expression to the full query from All, so the
        /// repository can evaluate it without loading every row into a list.
        /// </summary>
        public static bool Exists(Expression<Func<ShippingMethodCountry, bool>> expression, string connectionString, string providerName) {
            return ShippingMethodCountry.All(connectionString, providerName).Any(expression);
        }

        public static bool Exists(Expression<Func<ShippingMethodCountry, bool>> expression) {
            return ShippingMethodCountry.All().Any(expression);
        }

        public static IList<ShippingMethodCountry> Find(Expression<Func<ShippingMethodCountry, bool>> expression) {
            var repo = GetRepo();
            return repo.Find(expression).ToList();
        }

        public static IList<ShippingMethodCountry> Find(Expression<Func<ShippingMethodCountry, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }

        public static IQueryable<ShippingMethodCountry> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<ShippingMethodCountry> All() {
            return GetRepo().GetAll();
        }

        public static PagedList<ShippingMethodCountry> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<ShippingMethodCountry> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<ShippingMethodCountry> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }

        public static PagedList<ShippingMethodCountry> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

        /// <summary>
        /// Although the row is keyed by two columns, this reports only CountryId as the key.
        /// KeyValue, SetKeyValue, Equals and ToString all follow that choice.
        /// </summary>
        public string KeyName() {
                return  "CountryId";
        }

        public object KeyValue() {
                return this.CountryId;
        }

        /// <summary>
        /// Null and DBNull are ignored so the key keeps its current value. Otherwise the value is
        /// converted to int and written through the CountryId property by reflection, which also
        /// marks that column dirty.
        /// </summary>
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value) {

				var convertedValue = value.ChangeTypeTo<int>();
                
                    
                this.GetType().GetProperty(KeyName()).SetValue(this,convertedValue,null);
            }
        }

        public override string ToString() {
            return CountryId.ToString();
        }

        /// <summary>
        /// Two links with the same CountryId but different ShippingMethodId compare equal here,
        /// because only KeyValue is compared.
        /// </summary>
        public override bool Equals(object obj) {
            if(obj != null && obj.GetType() == typeof(ShippingMethodCountry)) {
                ShippingMethodCountry compare = (ShippingMethodCountry)obj;
                return object.Equals(compare.KeyValue(), this.KeyValue());
            } else {
                return base.Equals(obj);
            }
        }

		public string DescriptorValue() {
				return this.CountryId.ToString();
		}

		public string DescriptorColumn() {
				return "CountryId";
		}

        public static string GetKeyColumn() {
                return  "CountryId";
        }

		public static string GetDescriptorColumn() {
				return  "CountryId";
		}
        /// <summary>
        /// The lambda reads the _CountryId field when the query runs, so the filter uses the value
        /// at enumeration time, not the value at the moment the property was read.
        /// </summary>
        public IQueryable<Country> Countries
        {
            get
            { 
                var repo = Country.GetRepo();
                return repo.GetAll().Where(items => items.CountryId == _CountryId);
            }
        }
        public IQueryable<ShippingMethod> ShippingMethods
        {
            get
            { 
                var repo = ShippingMethod.GetRepo();
                return repo.GetAll().Where(items => items.ShippingMethodId == _ShippingMethodId);
            }
        }

        public int ShippingMethodId {
            get {
                return _ShippingMethodId;
            }
            set {
                _ShippingMethodId = value;
                        // Dirtiness is only tracked when the shared schema has a column with this
                        // exact name. Each column is added at most once, so setting it twice
                        // leaves one entry.
                        var col = tbl.Columns.SingleOrDefault(x => x.Name == "ShippingMethodId");
                if (col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name))
                                            _dirtyColumns.Add(col);
                }
            }
        }

        public int CountryId {
            get {
                return _CountryId;
            }
            set {
                _CountryId = value;
                        var col = tbl.Columns.SingleOrDefault(x => x.Name == "CountryId");
                if (col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name))
                                            _dirtyColumns.Add(col);
                }
            }
        }

        public DbCommand GetUpdateCommand()
        {
            // In test mode an empty provider command is returned instead of building SQL from this
            // record.
            return TestMode ? _db.DataProvider.CreateCommand() : this.ToUpdateQuery(_db.Provider)
                .GetCommand().ToDbCommand(); 
        }
        public DbCommand GetInsertCommand()
        {
            return TestMode ? _db.DataProvider.CreateCommand() : this.ToInsertQuery(_db.Provider)
                .GetCommand().ToDbCommand(); 
        }

        public DbCommand GetDeleteCommand()
        {
            return TestMode ? _db.DataProvider.CreateCommand() : this.ToDeleteQuery(_db.Provider)
                .GetCommand().ToDbCommand(); 
        }

        public void Update() {
            Update(_db.DataProvider);
        }

        public void Update(IDataProvider provider) {
            if(this.IsDirty()){
                _repo.Update(this,provider);
            }
        }

        public void Add() {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider) {
            // The repository's return value is passed to SetKeyValue, so it becomes CountryId
            // unless it is null or DBNull.
            var ret = _repo.Add(this,provider);
           
                            SetKeyValue(ret);
            _isNew = false;
        }

        public void Save() {
            Save(_db.DataProvider);
        }

        /// <summary>
        /// New records are inserted and others are updated only if dirty. Either way the record is
        /// treated as existing afterwards.
        /// </summary>
        public void Save(IDataProvider provider) {
            if(_isNew) {
              Add(provider);   
            } else {
                Update(provider);
            }
			
			_isNew = false;
        }

        public void Delete(IDataProvider provider) {
            // Deletes this one link, matched on both CountryId and ShippingMethodId; the provider
            // argument is not used.
            int countryId = CountryId, shippingMethodId = ShippingMethodId;
            _repo.DeleteMany(x => x.CountryId == countryId && x.ShippingMethodId == shippingMethodId);
        }

        public void Delete() {
            this.Delete(_db.DataProvider);
        }

        /// <summary>
        /// This static delete uses a repository from GetRepo, chosen by the test mode of a new
        /// ZenvaLixDB, not by any instance's TestMode.
        /// </summary>
        public static void Delete(Expression<Func<ShippingMethodCountry, bool>> expression) {
            var repo = GetRepo();
            repo.DeleteMany(expression);
        }

        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }

        /// <summary>
        /// Only one row is consumed. If loading it throws, _isLoaded is cleared and the exception
        /// is rethrown before the reader can be disposed, even when closeReader is true.
        /// </summary>
        public void Load(IDataReader rdr, bool closeReader) {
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
                _isLoaded = false;
            }

            if(closeReader)
                rdr.Dispose();
        }

        bool _isNew;

        bool _isLoaded;

        List<IColumn> _dirtyColumns;

        ZenvaLixDB _db;

        /// <summary>
        /// This is shared across all instances and set by the first Init. The Columns property and
        /// the property setters depend on it being filled.
        /// </summary>
        static ITable tbl;

        int _ShippingMethodId;
        int _CountryId;

    }
}
