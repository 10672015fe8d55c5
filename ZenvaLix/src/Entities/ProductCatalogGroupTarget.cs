using System;
using System.Collections.Generic;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Data;
using System.Data.Common;
using SubSonic.Extensions;
using SubSonic.Query;
using SubSonic.Repository;
using ZenvaLix;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities{
    /// <summary>
    /// Table: ProductCatalogGroupTarget
    /// Primary Key: ProductCatalogGroupTargetId
    /// </summary>

    [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_ProductCatalogGroupTarget")]
    public class ProductCatalogGroupTarget: IActiveRecord
    {
		#region Setup

		
        #region TestMode Methods
        public bool TestMode;
        static IList<ProductCatalogGroupTarget> TestItems;
        static TestRepository<ProductCatalogGroupTarget> _testRepo;
        #endregion
        
		IRepository<ProductCatalogGroupTarget> _repo;
        static ITable tbl;

        /// <summary>
        /// Creates the shared in-memory repository once; later calls reuse it, so test items
        /// persist across instances until ResetTestRepo.
        /// </summary>
        static void SetTestRepo(){
            _testRepo = _testRepo ?? new TestRepository<ProductCatalogGroupTarget>(new ZenvaLixDB());
        }
        public static void ResetTestRepo(){
            _testRepo = null;
            SetTestRepo();
        }
        /// <summary>
        /// Replaces the in-memory item list outright rather than appending to it.
        /// </summary>
        public static void Setup(List<ProductCatalogGroupTarget> testlist){
            SetTestRepo();            
            _testRepo._items = testlist;
        }
        /// <summary>
        /// Provides a single test item for the Mock respository
        /// </summary>
        /// <param name="item">A ProductCatalogGroupTarget</param>
        public static void Setup(ProductCatalogGroupTarget item){
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        /// <summary>
        /// Provides a list of dummy test items for the Mock respository
        /// </summary>
        /// <param name="testItems">An int</param>
        public static void Setup(int testItems)
        {
            SetTestRepo();
            for (int i = 0; i < testItems; i++)
            {
                var item = new ProductCatalogGroupTarget();
                _testRepo._items.Add(item);
            }
        }        
        bool _isNew;
        bool _isLoaded;        
        public bool IsNew()
        {
            return _isNew;
        }
        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }
        public bool IsLoaded()
        {
            return _isLoaded;
        }
        public void SetIsLoaded(bool isLoaded) {
            _isLoaded = isLoaded;
        }
        List<IColumn> _dirtyColumns;
        public bool IsDirty()
        {
            return _dirtyColumns.Count > 0;
        }
        public List<IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }
        ZenvaLixDB _db;
        /// <summary>
        /// A null or empty connection string uses the shared ZenvaLixDB instance, like the
        /// parameterless constructor; otherwise both arguments are used.
        /// </summary>
        public ProductCatalogGroupTarget(string connectionString, string providerName){
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
        void Init() {    
            // Test mode depends only on the connection string being "test" in any letter case;
            // anything else gets a SubSonic repository on the live database.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();

	        if(TestMode){
	            SetTestRepo();
	            _repo = _testRepo;
	        }else{
	            _repo = new SubSonicRepository<ProductCatalogGroupTarget>(_db);
	        }
            // The table schema is cached in a static field by whichever instance first gets here,
            // and every property setter depends on it, so Init must run before any property is
            // assigned.
            if (tbl == null)
            {
                tbl = _repo.GetTable();
            }

            // New objects count as new, so Save inserts them until a load or a first Save clears
            // this flag.
            _isNew = true;
        }

        public ProductCatalogGroupTarget()
        {
            _db = ZenvaLixDB.Instance;
			Init();
        }
        /// <summary>
        /// Returns the list of all ITableColumns.
        /// </summary>
        /// <returns>ProductCatalogGroupTarget IList<IColumn></returns>
        public IList<IColumn> Columns
        {
            get
            {
                return tbl.Columns;
            }
        }
        /// <summary>
        /// Only the first match is loaded; IsLoaded is false when nothing matches.
        /// </summary>
        public ProductCatalogGroupTarget(Expression<Func<ProductCatalogGroupTarget, bool>> expression)
            : this()
        {            
            _isLoaded = _repo.Load(this, expression);
        }

        internal static IRepository<ProductCatalogGroupTarget> GetRepo(){
            return GetRepo("","");

        }
        /// <summary>
        /// Every static data access goes through here, so the licence is checked before each query,
        /// find, page or delete; an empty connection string falls back to the default database.
        /// </summary>
        internal static IRepository<ProductCatalogGroupTarget> GetRepo(string connectionString, string providerName){

			LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            if (String.IsNullOrEmpty(connectionString)){
                db = new ZenvaLixDB();
            }else{
                db = new ZenvaLixDB(connectionString, providerName);
            }

            IRepository<ProductCatalogGroupTarget> _repo;
            // Unlike Init, test mode here comes from the ZenvaLixDB that was just built, not from
            // the "test" connection string check.
            if(db.TestMode){
                SetTestRepo();
                _repo = (IRepository<ProductCatalogGroupTarget>)_testRepo;
            }else{
                _repo = new SubSonicRepository<ProductCatalogGroupTarget>(db);
            }            			
            return _repo;
        }


        /// <summary>
        /// Returns null when nothing matches, and the first row when several do; only the returned
        /// item is marked loaded.
        /// </summary>
        public static ProductCatalogGroupTarget SingleOrDefault(Expression<Func<ProductCatalogGroupTarget, bool>> expression) {
            var repo = GetRepo();
            var results = repo.Find(expression);
            ProductCatalogGroupTarget single = null;
            // Count and ToList each enumerate the results, so the query can run twice.
            if(results.Count() > 0){
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }
        public static ProductCatalogGroupTarget SingleOrDefault(Expression<Func<ProductCatalogGroupTarget, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString,providerName);
            var results = repo.Find(expression);
            ProductCatalogGroupTarget single = null;
            if(results.Count() > 0){
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }



        /// <summary>
        /// Reads through All, so the licence check and repository choice are the same as for other
        /// queries.
        /// </summary>
        public static bool Exists(Expression<Func<ProductCatalogGroupTarget, bool>> expression, string connectionString, string providerName) {
            return (All(connectionString, providerName).Any(expression));
        }
        public static bool Exists(Expression<Func<ProductCatalogGroupTarget, bool>> expression) {
            return (All().Any(expression));
        }





		public static IList<ProductCatalogGroupTarget> Find(Expression<Func<ProductCatalogGroupTarget, bool>> expression) {
            var repo = GetRepo();
            var results = repo.Find(expression);
            return results.ToList();
        }
        public static IList<ProductCatalogGroupTarget> Find(Expression<Func<ProductCatalogGroupTarget, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            return results.ToList();
        }
        public static IQueryable<ProductCatalogGroupTarget> All(string connectionString, string providerName) {
			var repo = GetRepo(connectionString, providerName);            
            return repo.GetAll();
		}
        public static IQueryable<ProductCatalogGroupTarget> All() {
            var repo = GetRepo();
            return repo.GetAll();
		}
        public static PagedList<ProductCatalogGroupTarget> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
			var repo = GetRepo(connectionString, providerName);            
            return repo.GetPaged(sortBy, pageIndex, pageSize);
		}
        public static PagedList<ProductCatalogGroupTarget> GetPaged(string sortBy, int pageIndex, int pageSize) {
			var repo = GetRepo();            
            return repo.GetPaged(sortBy, pageIndex, pageSize);
		}
		public static PagedList<ProductCatalogGroupTarget> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
			var repo = GetRepo(connectionString, providerName);            
            return repo.GetPaged(pageIndex, pageSize);
		}
        public static PagedList<ProductCatalogGroupTarget> GetPaged(int pageIndex, int pageSize) {
			var repo = GetRepo();            
            return repo.GetPaged(pageIndex, pageSize);
		}



        
        #endregion
		
		#region Props
		
		int _ProductCatalogGroupTargetId;
        public int ProductCatalogGroupTargetId 
	    {
		    get
		    {
			    return _ProductCatalogGroupTargetId;
		    }
		    set
		    {
			    _ProductCatalogGroupTargetId = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductCatalogGroupTargetId");
				if(col!=null){
    				if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
				}
            }
	    }

        string _Name;
        public string Name 
	    {
		    get
		    {
			    return _Name;
		    }
		    set
		    {
			    _Name = value;
				// Any assignment marks the column dirty, even the same value or null; the name
				// check stops duplicates, so the list holds at most one entry per column.
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Name");
				if(col!=null){
    				if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
				}
            }
	    }
	   
		#endregion
		
		#region ForeignKey Properties
		
		#endregion
		
			    
	    #region ActiveRecord methods
	    public string KeyName(){
            return "ProductCatalogGroupTargetId";
        }
        public object KeyValue()
        {
            return this.ProductCatalogGroupTargetId;
        }
        /// <summary>
        /// Null and DBNull are ignored and leave the key as it was; other values are converted to
        /// int and set through the property, which also marks the key column dirty.
        /// </summary>
        public void SetKeyValue(object value) {        
            if (value != null && value!=DBNull.Value) {
				var convertedValue = value.ChangeTypeTo<int>();
				this.GetType().GetProperty(this.KeyName()).SetValue(this, convertedValue, null);
            }
        }
        /// <summary>
        /// Gives an empty string when Name is null, as on a blank record made by Setup(int).
        /// </summary>
        public override string ToString() {
            return this.Name ?? String.Empty;
        }
        /// <summary>
        /// Two records are equal when their keys match, so unsaved records with key 0 all compare
        /// equal. A null argument is not equal.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj != null && obj.GetType() == typeof(ProductCatalogGroupTarget)) {
                var compareTo = (ProductCatalogGroupTarget)obj;
                return Equals(compareTo.KeyValue(), this.KeyValue());
            }
            return base.Equals(obj);
        }
        
        /// <summary>
        /// Throws when Name is null.
        /// </summary>
        public string DescriptorValue(){
            return this.Name.ToString();
        }        
        public string DescriptorColumn(){
            return "Name";
        }
        public static string GetKeyColumn(){
            return "ProductCatalogGroupTargetId";
        }
		public static string GetDescriptorColumn(){
            return "Name";
        }
        /// <summary>
        /// Always uses the default repository; there is no connection-string overload.
        /// </summary>
        public static void Delete(Expression<Func<ProductCatalogGroupTarget, bool>> expression) {
            var repo = GetRepo();
            repo.DeleteMany(expression);
        }

        
        /// <summary>
        /// Returns an UPDATE command for this mapped class
        /// </summary>
        /// <returns>DbCommand</returns>
        public DbCommand GetUpdateCommand() {
			// In test mode a blank provider command is returned in place of generated SQL.
			if(TestMode) {
                return _db.DataProvider.CreateCommand();
            }		
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        /// <summary>
        /// Returns a ADD command for this mapped class
        /// </summary>
        /// <returns>DbCommand</returns>
        public DbCommand GetInsertCommand() {			
			if(TestMode) {
                return _db.DataProvider.CreateCommand();
            }		
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        /// <summary>
        /// Returns a DELETE command for this mapped class
        /// </summary>
        /// <returns>DbCommand</returns>
        public DbCommand GetDeleteCommand() {
			if(TestMode) {
                return _db.DataProvider.CreateCommand();
            }		
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        /// <summary>
        /// Immediate operation - provided as a HiJack point for plumbing your own data calls.
        /// </summary>
        public void Update()
        {
            this.Update(_db.DataProvider);
        }
        /// <summary>
        /// Immediate operation - provided as a HiJack point for plumbing your own data calls.
        /// </summary>
        /// <param name="provider">Specific Data Provider</param>
        public void Update(IDataProvider provider){
            // A record with no assigned columns makes no database call.
            if(_dirtyColumns.Count>0){
                _repo.Update(this, provider);
            }
        }

		/// <summary>
        /// Immediate operation - provided as a HiJack point for plumbing your own data calls.
        /// </summary>
        public void Add(){
            this.Add(_db.DataProvider);
        }
        /// <summary>
        /// Immediate operation - provided as a HiJack point for plumbing your own data calls.
        /// </summary>
        /// <param name="provider">Specific Data Provider</param>
        public void Add(IDataProvider provider){            
            // The key returned by the repository is written back, so after Add the object carries
            // its stored id.
            this.SetKeyValue(_repo.Add(this, provider));
            this._isNew = false;
        }

        /// <summary>
        /// Immediate operation - provided as a HiJack point for plumbing your own data calls.
        /// </summary>
        public void Save(){
            this.Save(_db.DataProvider);
        }
        /// <summary>
        /// Immediate operation - provided as a HiJack point for plumbing your own data calls.
        /// </summary>
        /// <param name="provider">Specific Data Provider</param>
        public void Save(IDataProvider provider){            
            // Chooses insert or update from the new flag alone; afterwards the flag is cleared, so
            // a second Save updates.
            if (this._isNew) {
                this.Add(provider);
            } else {
                this.Update(provider);
            }
			this._isNew = false;
		}

		/// <summary>
        /// Immediate operation - provided as a HiJack point for plumbing your own data calls.
        /// </summary>
        /// <param name="provider">Specific Data Provider</param>
        public void Delete(IDataProvider provider){
            // The provider argument is not used; the delete goes through this instance's
            // repository by key.
            _repo.Delete(this.KeyValue());
        }

        /// <summary>
        /// Immediate operation - provided as a HiJack point for plumbing your own data calls.
        /// </summary>
        public void Delete(){
            this.Delete(_db.DataProvider);
        }        

        /// <summary>
        /// Rehydrates this object from the SubSonic.Repository
        /// </summary>
        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }
        /// <summary>
        /// Rehydrates this object from the SubSonic.Repository
        /// </summary>
        public void Load(IDataReader rdr, bool closeReader) {
            // Reads only the first row; an empty reader leaves the fields as they were and reports
            // not loaded.
            if (rdr.Read()) {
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
            
            // With closeReader true the reader is disposed even when it held no rows, but not if
            // mapping threw.
            if(closeReader)
                rdr.Dispose();
        }
		#endregion
    }
}
