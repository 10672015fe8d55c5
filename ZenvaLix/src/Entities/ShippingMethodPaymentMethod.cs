/*
 * Maps one row of the ShippingMethodPaymentMethod table, a link between a shipping method and a
 * payment method, onto an active-record object. Static methods get a repository through GetRepo,
 * which picks either a shared in-memory test repository or a database-backed SubSonicRepository,
 * and then run finds, paging and deletes. Each instance picks its own repository in Init. Its two
 * key properties record changed columns in a dirty list. Save then chooses Add or Update from the
 * new flag. The column metadata in tbl is static, so every instance reads the table description
 * fetched by the first one built.
 */
using System;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Repository;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using SubSonic.Query;
using System.Data.Common;
using System.Collections.Generic;
namespace ZenvaLix.Entities {
	
    /// <summary>
    ///  Table: ShippingMethodPaymentMethod
    ///  Primary Key: PaymentMethodId
    /// </summary>

    public class ShippingMethodPaymentMethod: IActiveRecord {
        #region Built-in testing

        /// <summary>
        /// Shared by every instance and static query in test mode; it is created lazily and kept
        /// until ResetTestRepo discards it.
        /// </summary>
        static TestRepository<ShippingMethodPaymentMethod> _testRepo;
		/// <summary>
		/// Uses the null-coalescing assignment so that repeated calls keep the existing repository
		/// and its items rather than replacing them.
		/// </summary>
		static void SetTestRepo(){
			_testRepo = _testRepo ?? new TestRepository<ShippingMethodPaymentMethod>(new ZenvaLixDB());
		}
        
		static IList<ShippingMethodPaymentMethod> TestItems;
        /// <summary>
        /// Clears the shared test repository and builds a fresh, empty one, so items from earlier
        /// Setup calls are dropped.
        /// </summary>
        public static void ResetTestRepo(){
            _testRepo=null;
            SetTestRepo();
		}
        
        /// <summary>
        /// Assigns the caller's list as the repository's items, replacing whatever was there.
        /// </summary>
        public static void Setup(List<ShippingMethodPaymentMethod> testlist){
            SetTestRepo();
            _testRepo._items=testlist;
        }
        
        /// <summary>
        /// Appends to the existing test items instead of replacing them.
        /// </summary>
        public static void Setup(ShippingMethodPaymentMethod item){
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        
        /// <summary>
        /// Adds testItems default-constructed rows, so all of them carry key 0. A count of zero or
        /// less adds nothing.
        /// </summary>
        public static void Setup(int testItems) {
			SetTestRepo();
            for(int i = 0; i < testItems; i++) {                
				ShippingMethodPaymentMethod item = new ShippingMethodPaymentMethod();
                _testRepo._items.Add(item);
			}
		}

        public bool TestMode = false;
        
        #endregion

        IRepository<ShippingMethodPaymentMethod> _repo;
        /// <summary>
        /// Static and filled only when still null, so the first instance's repository decides the
        /// columns that every later instance uses.
        /// </summary>
        static ITable tbl;
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Holds each column changed through a property setter, once per column name. Update skips
        /// the write while this list is empty.
        /// </summary>
        List<IColumn> _dirtyColumns;
        ZenvaLixDB _db;

        private int _ShippingMethodId;
        private int _PaymentMethodId;
        
        public void SetIsLoaded(bool isLoaded){
		    _isLoaded = isLoaded;           
        }

        public bool IsNew() {
            return _isNew;
        }

        public void SetIsNew(bool isNew){
            _isNew = isNew;
        }

        public bool IsLoaded(){
            return _isLoaded;
        }

        public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }
        
        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }

        /// <summary>
        /// An empty or null connection string takes the shared ZenvaLixDB.Instance; a given
        /// string is paired with providerName.
        /// </summary>
        public ShippingMethodPaymentMethod(string connectionString, string providerName)
        {
			// A null or empty string reuses the shared instance instead of opening a new database
			// object.
			_db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
		}     

        void Init()
        {    
			// Test mode turns on only when the provider's connection string is exactly "test",
			// ignoring case. Any other string uses the real repository.
			TestMode = (_db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase));
        
            // Must exist before any property setter runs, because the setters add to this list.
            _dirtyColumns = new List<IColumn>();
            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<ShippingMethodPaymentMethod>(_db);
            }
            if (tbl == null){
                tbl = _repo.GetTable();    
            }              
            // Every freshly built object starts as new, so a first Save inserts rather than
            // updates.
            _isNew = true;            
        }          

        /// <summary>
        /// Creates an empty, non-persisted instance of ShippingMethodPaymentMethod
        /// </summary>
        public ShippingMethodPaymentMethod() {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        /// <summary>
        /// Gets the columns for TShippingMethodPaymentMethod
        /// </summary>
        public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }

        /// <summary>
        /// Loads the instance matching the provided expression
        /// </summary>
        public ShippingMethodPaymentMethod(Expression<Func<ShippingMethodPaymentMethod, bool>> expression):this() {
            // Runs after the parameterless constructor, so the repository is ready. The Load
            // result alone decides IsLoaded.
            _isLoaded = _repo.Load(this, expression);
        } 

        /// <summary>
        /// Calls the licensing check before anything else, so every static query and delete passes
        /// through it.
        /// </summary>
        internal static IRepository<ShippingMethodPaymentMethod> GetRepo(string connectionString, string providerName) {
			Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB _db;
            if (String.IsNullOrEmpty(connectionString)) {
                // Unlike the instance constructor, an empty connection string here builds a new
                // ZenvaLixDB rather than taking the shared Instance.
                _db = new ZenvaLixDB();
            } else {
                _db = new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<ShippingMethodPaymentMethod> _repo;
            // Chooses the repository from the database object's TestMode property, while instances
            // decide in Init from the connection string.
            if (_db.TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<ShippingMethodPaymentMethod>(_db);
            }
            return _repo;
        }

        internal static IRepository<ShippingMethodPaymentMethod> GetRepo() {
            return GetRepo("", "");
        } 
		#region Querying
        /// <summary>
        /// Returns a single item from the provided criteria, otherwise return null.
        /// </summary>
        public static ShippingMethodPaymentMethod SingleOrDefault(Expression<Func<ShippingMethodPaymentMethod, bool>> expression) {
            // Runs the query twice, once to count and once to materialise the list, then returns
            // the first match. Any further matches are ignored.
            IRepository<ShippingMethodPaymentMethod> _repo = GetRepo();
            IQueryable<ShippingMethodPaymentMethod> results = _repo.Find(expression);
            ShippingMethodPaymentMethod single = null;
            if (results.Count() > 0){
                single = results.ToList()[0];
                // Marks the found row as loaded. Its new flag is not changed here.
                single.SetIsLoaded(true);
            }
            
            return single;
        }

        /// <summary>
        /// Returns a single item from the provided criteria, otherwise return null.
        /// </summary>
        public static ShippingMethodPaymentMethod SingleOrDefault(Expression<Func<ShippingMethodPaymentMethod, bool>> expression, string connectionString, string providerName) {
            // Same steps as the overload above, but against the given connection.
            IRepository<ShippingMethodPaymentMethod> _repo = GetRepo(connectionString, providerName);
            IQueryable<ShippingMethodPaymentMethod> results = _repo.Find(expression);
            ShippingMethodPaymentMethod single = null;
            if (results.Count() > 0){
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            
            return single;
        }

        /// <summary>
        /// Determines if the underlying table has any matching items for the provided expression
        /// </summary>
        public static bool Exists(Expression<Func<ShippingMethodPaymentMethod, bool>> expression, string connectionString, string providerName) {
            // Builds an Any query over the whole table with the given connection, so the
            // repository answers whether at least one row matches.
            return All(connectionString, providerName).Any(expression);
        }

        /// <summary>
        /// Determines if the underlying table has any matching items for the provided expression
        /// </summary>
        public static bool Exists(Expression<Func<ShippingMethodPaymentMethod, bool>> expression) {
            // Uses the default repository from GetRepo with empty connection arguments.
            return All().Any(expression);
        }

        /// <summary>
        /// Returns an IEnumerable<TShippingMethodPaymentMethod> from the provided linq expression
        /// </summary>
        public static IList<ShippingMethodPaymentMethod> Find(Expression<Func<ShippingMethodPaymentMethod, bool>> expression) {
            IRepository<ShippingMethodPaymentMethod> _repo = GetRepo();
            // Materialises every match into a list straight away instead of returning a deferred
            // query.
            return _repo.Find(expression).ToList();
        }

        /// <summary>
        /// Returns an IEnumerable<TShippingMethodPaymentMethod> from the provided linq expression
        /// </summary>
        public static IList<ShippingMethodPaymentMethod> Find(Expression<Func<ShippingMethodPaymentMethod, bool>> expression, string connectionString, string providerName) {
            IRepository<ShippingMethodPaymentMethod> _repo = GetRepo(connectionString, providerName);           
            return _repo.Find(expression).ToList();
        }   
        #endregion
        
        /// <summary>
        /// Returns an IQueryable<TShippingMethodPaymentMethod> of all items in the underlying database.
        /// </summary>
        public static IQueryable<ShippingMethodPaymentMethod> All(string connectionString, string providerName) {
            // Hands back the repository's query without running it, so callers can add filters
            // before it executes.
            return GetRepo(connectionString, providerName).GetAll();
        }

        /// <summary>
        /// Returns an IQueryable<TShippingMethodPaymentMethod> of all items in the underlying database.
        /// Use the other overload (with connectionString and providerName parameters) in multi-database setups.
        /// </summary>
        public static IQueryable<ShippingMethodPaymentMethod> All() {
            return GetRepo().GetAll();
        }

        /// <summary>
        /// Returns a paged IEnumerable<ShippingMethodPaymentMethod>
        /// </summary>
        /// <param name="sortBy">e.g. "LastName ASC, FirstName ASC"</param>
        public static PagedList<ShippingMethodPaymentMethod> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            // Passes sortBy through unchanged as the ordering text for the repository's paging.
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        /// <summary>
        /// Returns a paged IEnumerable<ShippingMethodPaymentMethod>
        /// Use the other overload (with connectionString and providerName parameters) in multi-database setups.
        /// </summary>
        /// <param name="sortBy">e.g. "LastName ASC, FirstName ASC"</param>
        public static PagedList<ShippingMethodPaymentMethod> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }

        /// <summary>
        /// Returns a paged IEnumerable<ShippingMethodPaymentMethod>
        /// </summary>	
        public static PagedList<ShippingMethodPaymentMethod> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            // Pages without an explicit sort text, leaving the ordering to the repository.
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }


        /// <summary>
        /// Returns a paged IEnumerable<ShippingMethodPaymentMethod>
        /// Use the other overload (with connectionString and providerName parameters) in multi-database setups.
        /// </summary>	
        public static PagedList<ShippingMethodPaymentMethod> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        #region Get Key Implementation

        /// <summary>
        /// Only PaymentMethodId is reported as the key, even though ShippingMethodId also
        /// identifies the link.
        /// </summary>
        public string KeyName() { return "PaymentMethodId"; }

        public object KeyValue() {
            return PaymentMethodId;
        }

		public void SetKeyValue(object value) {
			// Null and DBNull leave the key unchanged. Any other value is converted to int and
			// written through the PaymentMethodId property setter, which also marks that column
			// dirty.
			if (value != null && value != DBNull.Value) {
				var settable = value.ChangeTypeTo<int>();
				this.GetType().GetProperty(KeyName()).SetValue(this, settable, null);
			}
		}
        #endregion
        #region Foreign Keys
		public override string ToString()
		{			
			return PaymentMethodId.ToString();
		}

		public override bool Equals(object obj)
		{
			// Only objects of exactly this type are compared by key. For example, links (1, 5) and
			// (2, 5) as (ShippingMethodId, PaymentMethodId) are equal because both have
			// PaymentMethodId 5. Other objects fall back to reference equality.
			if(obj != null && obj.GetType() == typeof(ShippingMethodPaymentMethod))
			{
				var compare = (ShippingMethodPaymentMethod)obj;
				return compare.KeyValue().Equals(this.KeyValue());
			}
			else
				return base.Equals(obj);
		}		
        /// <summary>
        /// Returns the same text as ToString, the PaymentMethodId as a decimal string.
        /// </summary>
        public string DescriptorValue() {
            return PaymentMethodId.ToString();
        }
        
       public string DescriptorColumn() {
            return "PaymentMethodId";
        }
        public static string GetKeyColumn() {
            return "PaymentMethodId";
        }
        public static string GetDescriptorColumn() {
            return "PaymentMethodId";
        }
        
        /// <summary>
        /// Returns a PaymentMethod ActiveRecord related to this ShippingMethodPaymentMethod
        /// </summary>
        public IQueryable<PaymentMethod> PaymentMethods { 
            // Uses PaymentMethod's default repository whatever connection this object was built
            // with. It returns a deferred query filtered on this row's PaymentMethodId.
            get {
           		IRepository<PaymentMethod> repo = PaymentMethod.GetRepo();
           		return repo.GetAll().Where(x => x.PaymentMethodId == PaymentMethodId);
			}
		}
		
        /// <summary>
        /// Returns a ShippingMethod ActiveRecord related to this ShippingMethodPaymentMethod
        /// </summary>
        public IQueryable<ShippingMethod> ShippingMethods { 
            // Queries ShippingMethod's default repository, filtered on this row's
            // ShippingMethodId. Nothing runs until the query is enumerated.
            get {
           		IRepository<ShippingMethod> repo = ShippingMethod.GetRepo();
           		return repo.GetAll().Where(x => x.ShippingMethodId == ShippingMethodId);
			}
		}
		
        #endregion
        #region ' Foreign Key Properties '

        public int ShippingMethodId 
	    {
		    get { return _ShippingMethodId; }
		    set
		    {
			    _ShippingMethodId = value;
			    // The lookup yields null when the table description has no column of this name;
			    // the value is then stored but not marked dirty.
			    IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ShippingMethodId");
                if (col != null)
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
			            _dirtyColumns.Add(col);
		    }
	    }
	    
        public int PaymentMethodId 
	    {
		    get { return _PaymentMethodId; }
		    set
		    {
			    _PaymentMethodId = value;
			    // The name check keeps the dirty list free of duplicates, so setting this key
			    // twice leaves one entry.
			    IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "PaymentMethodId");
                if (col != null)
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
			            _dirtyColumns.Add(col);
		    }
	    }
	    
        #endregion

        #region Update/Insert/Delete Commands

		public DbCommand GetUpdateCommand() {			
			// In test mode no SQL is built; the provider's fresh, empty command is returned
			// instead.
			if(TestMode){				
				return _db.DataProvider.CreateCommand();
			}
			// Builds the UPDATE from this object through the provider's query builder and converts
			// it into an executable command.
			return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
		}

        public DbCommand GetInsertCommand() {            
			if(TestMode){				
				return _db.DataProvider.CreateCommand();
			}
			return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
		}

        public DbCommand GetDeleteCommand() {            
			if(TestMode){				
				return _db.DataProvider.CreateCommand();
			}
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        #endregion
        #region Save/Update/Delete/Load Methods

        public void Update() {
            Update(_db.DataProvider);
        }

        /// <summary>
        /// Writes nothing when no property has been set since the object was built.
        /// </summary>
        public void Update(IDataProvider provider) {
            if (_dirtyColumns.Count > 0) {
                _repo.Update(this, provider);
            }
        }

        public void Add() {
            Add(_db.DataProvider);
        }
        
        public void Add(IDataProvider provider) {
            // Whatever value the repository's Add returns is stored as the new PaymentMethodId,
            // through the same conversion SetKeyValue always applies.
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }

        public void Save() {
            Save(_db.DataProvider);
        }

        /// <summary>
        /// A new object is inserted, and any other is updated only if it has dirty columns. Either
        /// way the object counts as existing afterwards.
        /// </summary>
        public void Save(IDataProvider provider) {
            if (_isNew) {
                Add(provider);
            } else {
                Update(provider);
            }
            _isNew = false;
        }

        public void Delete(IDataProvider provider) {
            // The provider argument is ignored; the delete matches both PaymentMethodId and
            // ShippingMethodId, so it reaches only this link.
            int paymentMethodId = PaymentMethodId, shippingMethodId = ShippingMethodId;
            // The keys are copied into locals first, so the expression compares against fixed
            // values rather than reading this object's properties.
            _repo.DeleteMany(x => x.PaymentMethodId == paymentMethodId && x.ShippingMethodId == shippingMethodId);
        }

        public void Delete() {
            Delete(_db.DataProvider);
        }

        /// <summary>
        /// Removes every row the expression matches through the default repository, so a broad
        /// predicate deletes many links.
        /// </summary>
        public static void Delete(Expression<Func<ShippingMethodPaymentMethod, bool>> expression) {
            IRepository<ShippingMethodPaymentMethod> _repo = GetRepo();
            _repo.DeleteMany(expression);
        }

        /// <summary>
        /// Always closes the reader after reading at most one row.
        /// </summary>
        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }

        public void Load(IDataReader rdr, bool closeReader) {
            // Only the current next row is read. When the reader is empty, the object is marked
            // not loaded and its fields stay as they were.
            if (rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                } catch {
                    // The exception is rethrown before the closing step below, so on failure the
                    // reader is left open for the caller to dispose.
                    _isLoaded = false;
                    throw;
                }
            } else {
                _isLoaded = false;
            }
            if (closeReader)
                rdr.Dispose();
        }
        #endregion
    }
}
