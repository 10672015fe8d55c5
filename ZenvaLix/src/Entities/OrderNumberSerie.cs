/*
 * Maps one row of the OrderNumberSerie table to an object that tracks which columns were assigned
 * and can save, flag-delete or remove itself through a repository. Each constructor picks a
 * ZenvaLixDB. Init then picks a repository: the shared TestRepository when the connection string
 * is "test", otherwise a SubSonicRepository. Init also caches the table schema in the static tbl.
 * The static query helpers get their repository through GetRepo on every call instead of using an
 * instance's _db. Property setters fill _dirtyColumns, which Update checks before writing, and
 * Save uses _isNew to choose between insert and update.
 */
using System;
using System.Collections.Generic;
using SubSonic.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using SubSonic.Repository;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using System.Collections;

namespace ZenvaLix.Entities {
    /// <summary>
    /// Table: OrderNumberSerie
    /// Primary Key: OrderNumberId
    /// </summary>

    public class OrderNumberSerie : IActiveRecord {
        #region Built-in testing

        static IList<OrderNumberSerie> TestItems;
        /// <summary>
        /// One test repository shared by every instance and static helper in test mode, built
        /// lazily by SetTestRepo.
        /// </summary>
        static TestRepository<OrderNumberSerie> _testRepo;
        /// <summary>
        /// Set by Init from the connection string; when true, the Get*Command methods return an
        /// empty provider command instead of built SQL.
        /// </summary>
        public bool TestMode = false;


        public void SetIsLoaded(bool isLoaded) {
            _isLoaded = isLoaded;
        }

        /// <summary>
        /// Use this static method to test code logic against a repository/list of items
        /// </summary>
        private static void SetTestRepo() {
            // The null-coalescing keeps an existing test repository and its items, so only the
            // first call, or the first after ResetTestRepo, builds a new one.
            _testRepo = _testRepo ?? new TestRepository<OrderNumberSerie>(new ZenvaLixDB());
            
            
        }

        public static void ResetTestRepo() {
            // Dropping the reference first forces SetTestRepo to build a fresh repository rather
            // than keep the old items.
            _testRepo = null;
            SetTestRepo();
        }

        public static void Setup(List<OrderNumberSerie> testlist) {
            SetTestRepo();
            // Replaces the shared test items with the given list.
            _testRepo._items = testlist;
        }

        public static void Setup(OrderNumberSerie item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }

        public static void Setup(int testItems) {
            SetTestRepo();
            // Adds testItems default-constructed entities; zero or a negative count adds none.
            for (int i = 0; i < testItems; i++) {
                OrderNumberSerie item = new OrderNumberSerie();
                _testRepo._items.Add(item);
            }
        }

        #endregion

        #region Constructors

        public OrderNumberSerie() {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public OrderNumberSerie(string connectionString, string providerName) {
            // A null or empty connection string falls back to the shared instance, and
            // providerName is then ignored.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init() {
            // Test mode needs the whole connection string to equal "test", ignoring case; "TEST"
            // matches, "test;x" does not.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            }
            else {
                _repo = new SubSonicRepository<OrderNumberSerie>(_db);
            }

            // tbl is static, so the first instance's repository supplies the schema that every
            // later instance's property setters read.
            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            // A fresh object counts as new, so Save inserts it until Add, Save, a reader Load or
            // SetIsNew(false) clears this.
            _isNew = true;
        }

        public OrderNumberSerie(Expression<Func<OrderNumberSerie, bool>> expression)
            : this() {
            // The chained default constructor runs first so _repo exists; _isLoaded then takes the
            // repository's result for the first row matching expression.
            _isLoaded = _repo.Load(this, expression);
        }

        #endregion

        IRepository<OrderNumberSerie> _repo;
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Columns assigned since Init, each added at most once, matched by name; Update writes
        /// nothing while this is empty.
        /// </summary>
        List<IColumn> _dirtyColumns;
        ZenvaLixDB _db;

        public IList<IColumn> Columns { get { return tbl.Columns; } }

        /// <summary>
        /// Builds a new ZenvaLixDB on every call, not the shared Instance, and returns the shared
        /// test repository or a new SubSonic repository over it. An empty connectionString uses the
        /// parameterless ZenvaLixDB constructor.
        /// </summary>
        internal static IRepository<OrderNumberSerie> GetRepo(string connectionString, string providerName) {
        	// Runs before any database object is built, on every static query and write helper.
        	Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            if (String.IsNullOrEmpty(connectionString)) {
                db = new ZenvaLixDB();
            }
            else {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<OrderNumberSerie> repo;
            if (db.TestMode) {
                SetTestRepo();
                repo = _testRepo;
            }
            else {
                repo = new SubSonicRepository<OrderNumberSerie>(db);
            }
            return repo;
        }

        internal static IRepository<OrderNumberSerie> GetRepo() {
            return GetRepo("", "");
        }

        /// <summary>
        /// Schema shared by all instances; the first Init sets it and every property setter reads
        /// it to find the column to mark dirty.
        /// </summary>
        static ITable tbl;

        #region Exists/Any

        /// <summary>
        /// Unlike LINQ's SingleOrDefault, several matches do not throw: with three matches the
        /// first of ToList is returned, and no match returns null. The result is marked loaded and
        /// not new, so Save on it updates.
        /// </summary>
        public static OrderNumberSerie SingleOrDefault(Expression<Func<OrderNumberSerie, bool>> expression) {
            IRepository<OrderNumberSerie> repo = GetRepo();
            var results = repo.Find(expression);
            OrderNumberSerie single = null;
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }

        /// <summary>
        /// Same as the overload above, but the repository is built for the given connection.
        /// </summary>
        public static OrderNumberSerie SingleOrDefault(Expression<Func<OrderNumberSerie, bool>> expression, string connectionString, string providerName) {
            IRepository<OrderNumberSerie> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            OrderNumberSerie single = null;
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }


        public static bool Exists(Expression<Func<OrderNumberSerie, bool>> expression, string connectionString, string providerName) {
            // Any is applied to the repository's IQueryable, so the repository evaluates the
            // expression.
            return (OrderNumberSerie.All(connectionString, providerName).Any(expression));
        }

        public static bool Exists(Expression<Func<OrderNumberSerie, bool>> expression) {
            return (OrderNumberSerie.All().Any(expression));
        }

        #endregion

        #region Find Methods

        public static IList<OrderNumberSerie> Find(Expression<Func<OrderNumberSerie, bool>> expression) {
            IRepository<OrderNumberSerie> repo = GetRepo();
            // ToList runs the query at once, so the caller gets a materialized list rather than a
            // deferred query.
            return repo.Find(expression).ToList();
        }

        public static IList<OrderNumberSerie> Find(Expression<Func<OrderNumberSerie, bool>> expression, string connectionString, string providerName) {
            IRepository<OrderNumberSerie> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }

        #endregion

        #region All Methods

        public static IQueryable<OrderNumberSerie> All(string connectionString, string providerName) {
            // Returns an unexecuted query; it runs only when enumerated.
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<OrderNumberSerie> All() {
            return GetRepo().GetAll();
        }
        
	    #endregion
	    
	    #region Paging Table

        public static PagedList<OrderNumberSerie> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            // sortBy, pageIndex and pageSize go to the repository unchanged, and it sets their
            // meaning and range.
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<OrderNumberSerie> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<OrderNumberSerie> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }

        public static PagedList<OrderNumberSerie> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

        #endregion

        #region Keys

        public string KeyName() { return "OrderNumberId"; }

        public object KeyValue() { return OrderNumberId; }

        /// <summary>
        /// Null or DBNull leaves the key unchanged. Any other value is converted to int and written
        /// through the OrderNumberId setter by reflection, so the key column is also marked dirty.
        /// </summary>
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value) {
                var setter = value.ChangeTypeTo<int>();
                this.GetType().GetProperty(KeyName()).SetValue(this, setter, null);
            }
        }

        public override string ToString() {
            // A null name gives an empty string rather than null.
            return OrderNumberName ?? String.Empty;
        }

        public override bool Equals(object obj) {
            // Equality needs the exact type and equal keys, so two unsaved objects, both with key
            // 0, compare equal. A subclass or any other type falls back to reference equality.
            if (obj != null && obj.GetType() == typeof(OrderNumberSerie)) {
                OrderNumberSerie compare = (OrderNumberSerie)obj;
                return compare.KeyValue().Equals(this.KeyValue());
            }
            return base.Equals(obj);
        }

        public string DescriptorValue() {
            // Calls ToString on the name itself, so it needs OrderNumberName to be set.
            return OrderNumberName.ToString();
        }

        public string DescriptorColumn() {
            return "OrderNumberName";
        }

        public static string GetKeyColumn() {
            return "OrderNumberId";
        }

        public static string GetDescriptorColumn() {
            return "OrderNumberName";
        }

        #endregion
        
        #region Foreign Keys
        
        
        public IQueryable<ProductCatalogGroup> ProductCatalogGroups 
		{
			get
			{
			    IRepository<ProductCatalogGroup> repo = ProductCatalogGroup.GetRepo();
				// Each get builds a new query through ProductCatalogGroup's repository. The lambda
				// reads _OrderNumberId through this, so the key is taken when the query runs, not
				// when the property is read.
				return repo.GetAll().Where(items => items.OrderNumberId == _OrderNumberId);
			}
		}

        #endregion

		

        #region Props

        public int OrderNumberId {
            get { return _OrderNumberId; }
            // Every column setter follows this pattern: it stores the value, finds the column of
            // the same name in tbl, and adds it to _dirtyColumns once. Assigning an unchanged
            // value still marks the column dirty. SingleOrDefault throws if tbl has two columns
            // with that name, and a column missing from tbl is not tracked.
            set {
                _OrderNumberId = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderNumberId");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }

        public string OrderNumberName {
            get { return _OrderNumberName; }
            set {
                _OrderNumberName = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderNumberName");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }

        public string Prefix {
            get { return _Prefix; }
            set {
                _Prefix = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Prefix");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }

        public string Postfix {
            get { return _Postfix; }
            set {
                _Postfix = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Postfix");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }

        public int Increment {
            get { return _Increment; }
            set {
                _Increment = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Increment");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }

        public int CurrentNumber {
            get { return _CurrentNumber; }
            set {
                _CurrentNumber = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "CurrentNumber");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }

        /// <summary>
        /// Flag written by the Delete methods; the Destroy methods remove rows instead.
        /// </summary>
        public bool Deleted {
            get { return _Deleted; }
            set {
                _Deleted = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Deleted");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }

        #endregion

        #region Typed Columns

        private int _OrderNumberId;
        private string _OrderNumberName;
        private string _Prefix;
        private string _Postfix;
        private int _Increment;
        private int _CurrentNumber;
        private bool _Deleted;

        #endregion

        #region IActiveRecord Members And Buillt-in Search Queries

        public DbCommand GetUpdateCommand() {
            // In test mode no SQL is built and an empty command from the provider is returned; the
            // same holds for insert and delete below.
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetInsertCommand() {
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetDeleteCommand() {
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public void Update() {
            Update(_db.DataProvider);
        }

        public void Update(IDataProvider provider) {
            // Skips the repository call entirely when no column has been assigned.
            if (_dirtyColumns.Count > 0) {
                _repo.Update(this, provider);
            }
        }

        public void Add() {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider) {
            // The repository's insert result goes to SetKeyValue, so a returned key is stored on
            // this object, while a null result leaves the key unchanged.
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }

        public void Save() {
            Save(_db.DataProvider);
        }

        public void Save(IDataProvider provider) {
            // _isNew picks insert or update, and either way the object then counts as existing, so
            // a second Save updates.
            if (_isNew) {
                Add(provider);
            }
            else {
                Update(provider);
            }

            _isNew = false;
        }

        public void Delete(IDataProvider provider) {
            // Setting Deleted also marks that column dirty. The update then runs without the
            // dirty-column check that Update(provider) does.
            this.Deleted = true;
            _repo.Update(this, provider);
        }

        public void Delete() {
            this.Delete(_db.DataProvider);
        }

        public static void Delete(Expression<Func<OrderNumberSerie, bool>> expression) {
            var repo = GetRepo();
            // Loads every match into memory, flags each as deleted and updates them together; no
            // match passes an empty list.
            var coll = repo.GetAll().Where(expression).ToList();
            coll.ForEach(x => x.Deleted = true);
            repo.Update(coll);
        }

        /// <summary>
        /// Removes matching rows through the repository, unlike Delete, which only flags them.
        /// </summary>
        public static void Destroy(Func<OrderNumberSerie, bool> expression) {
            var repo = GetRepo();
            repo.Delete(expression);
        }

        public static void Destroy(object key) {
            var repo = GetRepo();
            repo.Delete(key);
        }

        public static void Destroy(object key, IDataProvider provider) {
            var repo = GetRepo();
            repo.Delete(key, provider);
        }

        public void Destroy() {
            // Deletes by key through this instance's repository; the object's own fields and flags
            // stay as they were.
            _repo.Delete(this.KeyValue());
        }

        public List<IColumn> GetDirtyColumns() {
            // Returns the list itself, so a caller's changes to it affect IsDirty and Update.
            return _dirtyColumns;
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
            return (_dirtyColumns.Count > 0);
        }

        #endregion

        public void Load(IDataReader rdr) {
            // Disposes the reader after loading.
            Load(rdr, true);
        }

        /// <summary>
        /// Reads at most one row. With a row, Load fills this object and marks it loaded and not
        /// new. If filling throws, it marks the object not loaded and rethrows. With no row, it
        /// marks the object not loaded. When closeReader is true the reader is disposed after a row
        /// or no row, but not when filling throws.
        /// </summary>
        public void Load(IDataReader rdr, bool closeReader) {
            if (rdr.Read()) {
                try {
                    rdr.Load(this);
                    this.SetIsNew(false);
                    this.SetIsLoaded(true);
                }
                catch {
                    this.SetIsLoaded(false);
                    throw;
                }
            }
            else {
                this.SetIsLoaded(false);
            }
            if (closeReader)
                rdr.Dispose();
        }
    }
}
