/*
 * Maps a product catalog group to a shipping method as an active-record row over SubSonic. Static
 * methods get a repository through GetRepo on every call and use it for lookups, existence checks,
 * paging and bulk deletes. Instances record which column setters have run and choose between
 * insert and update on Save. Every constructor runs Init, which picks either the shared static
 * test repository or a SubSonicRepository, and caches the table schema in a static field that the
 * setters read. Test code fills the shared test repository through the Setup overloads, and every
 * test-mode instance or static call then uses that same repository object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Query;
using SubSonic.Repository;
using SubSonic.Schema;
using SubSonic.SqlGeneration.Schema;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities
{
    public class ProductCatalogGroupShippingMethodMap: IActiveRecord
    {
        #region Built-in testing
        private static IList<ProductCatalogGroupShippingMethodMap> TestItems;
        /// <summary>
        /// Holds one test repository for the whole type, shared by all test-mode instances and
        /// static calls; it is created lazily by SetTestRepo.
        /// </summary>
        private static TestRepository<ProductCatalogGroupShippingMethodMap> _testRepo;
        public bool TestMode;
        
        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        } 
        private static void SetTestRepo(){
            // The null-coalescing assignment keeps an existing repository, so items added through
            // Setup stay visible to instances created later.
            _testRepo = _testRepo ?? new TestRepository<ProductCatalogGroupShippingMethodMap>(new ZenvaLixDB());
        }
        public static void ResetTestRepo(){
            // Clearing the field first makes SetTestRepo build a fresh repository, which drops any
            // items set up before.
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<ProductCatalogGroupShippingMethodMap> testlist){
            SetTestRepo();
            // Replaces the repository's whole item list with the given list instead of appending
            // to it.
            _testRepo._items = testlist;
        }
        public static void Setup(ProductCatalogGroupShippingMethodMap item){
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        public static void Setup(int testItems){
            SetTestRepo();
            // Appends default-constructed maps; for example, Setup(3) adds three maps whose
            // ProductCatalogGroupId and ShippingMethodId are both 0.
            for(int i =0;i<testItems;i++){
                var item=new ProductCatalogGroupShippingMethodMap();
                _testRepo._items.Add(item);
            }
        }
        #endregion
        #region ' Design time properties '
        public bool IsNew()
        {
            return _isNew;
        }

        public void SetIsNew(bool isNew)
        {
            _isNew = isNew;
        }

        public bool IsLoaded()
        {
            return _isLoaded;
        }

        public bool IsDirty()
        {
            // True once any column setter has run, even if it assigned the value already held;
            // Init starts the list empty.
            return _dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }

        IRepository<ProductCatalogGroupShippingMethodMap> _repo;
        /// <summary>
        /// Static, so the schema loaded by the first instance is shared by every later instance,
        /// whatever connection that instance uses.
        /// </summary>
        static ITable tbl;
        
        private bool _isNew;

        private bool _isLoaded;

        private List<IColumn> _dirtyColumns;

        private ZenvaLixDB _db;

        private int _ProductCatalogGroupId;

        private int _ShippingMethodId;
        #endregion
        #region ' Schema accessor '
        /// <summary>
        /// A null or empty connection string binds to ZenvaLixDB.Instance like the parameterless
        /// constructor; otherwise both arguments are used.
        /// </summary>
        public ProductCatalogGroupShippingMethodMap(string connectionString, string providerName)
        {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init()
        {
            // The comparison ignores case, so a connection string of "TEST" or "Test" also
            // switches the instance to the shared test repository.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonicRepository<ProductCatalogGroupShippingMethodMap>(_db);
            }
            // The table is fetched only when no instance has loaded it yet; the column setters
            // depend on it being set here.
            if (tbl == null)
            {
                tbl = _repo.GetTable();
            }
            // Stays true until Add, Save or a successful reader Load clears it, so a first Save
            // inserts.
            _isNew = true;
        }

        public ProductCatalogGroupShippingMethodMap()
        {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns
        {
            get
            {
                return tbl.Columns;
            }
        }
        #endregion
        #region ' Query Accessors '
        public ProductCatalogGroupShippingMethodMap(Expression<Func<ProductCatalogGroupShippingMethodMap, bool>> expression)
            : this()
        {
            // Init has already set _isNew to true, and this constructor only records whether Load
            // found a match in _isLoaded.
            _isLoaded = _repo.Load(this, expression);
        }

        internal static IRepository<ProductCatalogGroupShippingMethodMap> GetRepo(string connectionString, string providerName)
        {
            // Runs on every static lookup and bulk delete before a repository is chosen, because
            // they all go through this overload.
            LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            // A null or empty connection string falls back to the default ZenvaLixDB; providerName
            // is then not used.
            if (string.IsNullOrEmpty(connectionString))
            {
                db = new ZenvaLixDB();
            }
            else
            {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<ProductCatalogGroupShippingMethodMap> repo;
            // Test mode is decided by the ZenvaLixDB built here, not by the instance-level
            // TestMode field.
            if(db.TestMode){
                SetTestRepo();
                repo = _testRepo;
            }else{
                repo = new SubSonicRepository<ProductCatalogGroupShippingMethodMap>(db);
    }
            return repo;
        }

        internal static IRepository<ProductCatalogGroupShippingMethodMap> GetRepo()
        {
            return GetRepo("", "");
        }
        
        //load a single item
        public static ProductCatalogGroupShippingMethodMap SingleOrDefault(Expression<Func<ProductCatalogGroupShippingMethodMap, bool>> expression)
        {
            var y = GetRepo();
            var coll = y.Find(expression);
            ProductCatalogGroupShippingMethodMap obj =null;
            // Only the first match is returned and any further matches are ignored; when nothing
            // matches the result is null. The flags make a later Save take the Update path.
            if(coll.Count() > 0) {
                 obj = coll.ToList()[0];
                 obj.SetIsLoaded(true);
                 obj.SetIsNew(false);
            }
            return obj;
		}

        //load a single item with a specific provider
        public static ProductCatalogGroupShippingMethodMap SingleOrDefault(Expression<Func<ProductCatalogGroupShippingMethodMap, bool>> expression, string connectionString, string providerName)
        {
            var y = GetRepo(connectionString, providerName);
            var coll = y.Find(expression);
            ProductCatalogGroupShippingMethodMap obj =null; 
            if(coll.Count() > 0) {
                obj = coll.ToList()[0];
                obj.SetIsLoaded(true);
                obj.SetIsNew(false);
            }
            return obj;
        }

        public static bool Exists(Expression<Func<ProductCatalogGroupShippingMethodMap, bool>> expression, string connectionString, string providerName)
        {
            // Any is applied to the repository's GetAll query, so the expression is evaluated
            // against the queryable rather than a loaded list.
            return All(connectionString, providerName).Any(expression);
        }

        public static bool Exists(Expression<Func<ProductCatalogGroupShippingMethodMap, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<ProductCatalogGroupShippingMethodMap> Find(Expression<Func<ProductCatalogGroupShippingMethodMap, bool>> expression)
        {
            var y = GetRepo();
            return y.Find(expression).ToList();
        }

        public static IList<ProductCatalogGroupShippingMethodMap> Find(Expression<Func<ProductCatalogGroupShippingMethodMap, bool>> expression, string connectionString, string providerName)
        {
            var y = GetRepo(connectionString, providerName);
            return y.Find(expression).ToList();
        }

        public static IQueryable<ProductCatalogGroupShippingMethodMap> All(string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<ProductCatalogGroupShippingMethodMap> All()
        {
            return GetRepo().GetAll();
        }        
        
        public static PagedList<ProductCatalogGroupShippingMethodMap> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
        {
            // sortBy is handed to the repository as a column name; the overloads without it page
            // with the repository's default ordering.
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<ProductCatalogGroupShippingMethodMap> GetPaged(string sortBy, int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<ProductCatalogGroupShippingMethodMap> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }

        public static PagedList<ProductCatalogGroupShippingMethodMap> GetPaged(int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        #endregion

        #region ' Property Accessors '
        
        
        public string KeyName()
	    {
            // Reports a single-column key, which is used by KeyValue, Equals and the reflective
            // set in SetKeyValue; ShippingMethodId is not part of it.
            return "ProductCatalogGroupId";
	    }

        public object KeyValue()
		{
            return ProductCatalogGroupId;
		}
        
        public void SetKeyValue(object value)
		{
		    // Null and DBNull are ignored, so the key keeps its current value when the repository
		    // returns nothing usable.
		    if (value != null && value != DBNull.Value) 
			{
                // Converts the boxed value to int before the reflective set; because the set goes
                // through the property setter, ProductCatalogGroupId is also recorded as dirty.
                var settable = value.ChangeTypeTo<int>();
				GetType().GetProperty(KeyName()).SetValue(this, settable, null);			
			}			
		}

        public override string ToString()
        {
            return ShippingMethodId.ToString();
        }

        public override bool Equals(object obj)
        {
            // Requires an exact type match; a subclass instance or any other object falls through
            // to reference equality in base.Equals.
            if (obj != null && obj.GetType() == typeof(ProductCatalogGroupShippingMethodMap))
            {
                ProductCatalogGroupShippingMethodMap compareTo = (ProductCatalogGroupShippingMethodMap)obj;
                // object.Equals compares the boxed ints by value, so two maps with
                // ProductCatalogGroupId 5 compare equal.
                return object.Equals(compareTo.KeyValue(), this.KeyValue());
            }
            return base.Equals(obj);
        }
	
		public string DescriptorValue()
		{
			return ShippingMethodId.ToString();
		}
		
		public string DescriptorColumn()
		{
			return "ShippingMethodId";
		}
		
		public static string GetKeyColumn()
		{
			return "ProductCatalogGroupId";
		}
		
        public static string GetDescriptorColumn()
		{
			return "ShippingMethodId";
		}
		#endregion
		
		#region ' Foreign Keys '
		
		
		public IQueryable<ProductCatalogGroup> ProductCatalogGroups {
            get {
		        var y = ProductCatalogGroup.GetRepo();
                // The lambda reads _ProductCatalogGroupId through this when the query runs, so a
                // change to the id after the property is read still affects the results.
                return y.GetAll().Where(items => items.ProductCatalogGroupId == _ProductCatalogGroupId);
            }
        }
		
		
		
		
		public IQueryable<ShippingMethod> ShippingMethods {
            get {
		        var y = ShippingMethod.GetRepo();
                // Filters on this map's current ShippingMethodId in the same deferred way as
                // ProductCatalogGroups.
                return y.GetAll().Where(items => items.ShippingMethodId == _ShippingMethodId);
            }
        }
        
	
		#endregion
	    
        #region ' Columns for Designers to get by with intelli-sense '
        
	    public int ProductCatalogGroupId 
        {
		    get
		    {
                return _ProductCatalogGroupId;
            }
            set
            {
                _ProductCatalogGroupId = value;
                // If the cached schema has no column with this name, the value is still stored but
                // is not tracked as dirty.
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductCatalogGroupId");
                if (col != null){
			        // The name check keeps at most one entry per column, however many times the
			        // setter runs.
			        if (_dirtyColumns.Any(x => x.Name == col.Name) == false) {
                        _dirtyColumns.Add(col);
                    }
		        }
            }
        }
        
	    public int ShippingMethodId 
        {
		    get
		    {
                return _ShippingMethodId;
            }
            set
            {
                _ShippingMethodId = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "ShippingMethodId");
                if (col != null){
			        if (_dirtyColumns.Any(x => x.Name == col.Name) == false) {
                        _dirtyColumns.Add(col);
                    }
		        }
            }
        }
        #endregion

        #region ' Dynamic Methods '

        public DbCommand GetUpdateCommand()
        {
            // In test mode a bare command from the data provider is returned in place of a
            // generated UPDATE; the insert and delete variants below do the same.
            if (TestMode)
            {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetInsertCommand()
        {
            if (TestMode)
            {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetDeleteCommand()
        {
            if (TestMode)
            {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public void Update()
        {
            Update(_db.DataProvider);
        }

        public void Update(IDataProvider provider)
        {
            // With no setter called since construction, Update sends nothing to the repository.
            if (_dirtyColumns.Count > 0)
            {
                _repo.Update(this, provider);
            }
        }

        public void Add()
        {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider)
        {
            // The value returned by the repository's Add becomes the key through SetKeyValue, and
            // then the row counts as no longer new.
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }

        public void Save()
        {
            Save(_db.DataProvider);
        }

        public void Save(IDataProvider provider)
        {
            // The new flag alone picks insert or update; for an update the dirty check in
            // Update(provider) still applies.
            if (_isNew) {
                Add(provider);
            } else
            {
                Update(provider);
            }
            _isNew = false;
        }

        public void Delete(IDataProvider provider)
        {
            // The provider argument is not passed on; the delete uses the repository chosen at
            // construction and matches both ProductCatalogGroupId and ShippingMethodId, so it
            // removes only this map.
            int productCatalogGroupId = ProductCatalogGroupId, shippingMethodId = ShippingMethodId;
            _repo.DeleteMany(x => x.ProductCatalogGroupId == productCatalogGroupId && x.ShippingMethodId == shippingMethodId);
        }

        public void Delete()
        {
            Delete(_db.DataProvider);
        }		
        
        public static void Delete(Expression<Func<ProductCatalogGroupShippingMethodMap, bool>> expression)
        {
            IRepository<ProductCatalogGroupShippingMethodMap> repo = GetRepo();
            // The bulk delete uses the default repository from GetRepo(), not any instance's
            // repository or connection.
            repo.DeleteMany(expression);
        }

        public void Load(IDataReader rdr)
        {
            Load(rdr, true);
        }

        public void Load(IDataReader rdr, bool closeReader)
        {
            // Reads only the next row, so a caller passing closeReader as false can load one map
            // per row from the same reader.
            if (rdr.Read())
            {
                try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                } catch{
                    _isLoaded = false;
                    throw;
                }
            }
            else {
                // When no row remains, _isNew is left unchanged and only the load flag is cleared.
                _isLoaded = false;
            }

            // Passing false lets the caller keep the reader and go on reading rows.
            if (closeReader) rdr.Dispose();
        }
        #endregion				
    }
}
