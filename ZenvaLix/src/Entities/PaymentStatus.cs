using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Linq.Expressions;
using SubSonic;
using SubSonic.Extensions;
using SubSonic.DataProviders;
using SubSonic.Query;
using SubSonic.Schema;
using SubSonic.Repository;
using System.Collections;
namespace ZenvaLix.Entities{
        /// <summary>
        /// This is an ActiveRecord class which wraps the PaymentStatus table.
        /// </summary>
        public class PaymentStatus: IActiveRecord {
        static IList<PaymentStatus> TestItems;
        static TestRepository<PaymentStatus> _testRepo;
        public bool TestMode=false;
        
        
       IRepository<PaymentStatus> _repo;
        static ITable tbl;
        
        #region .ctors and Default Settings
        
        bool _isNew;
        
        public void SetIsLoaded(bool isLoaded){
            _isLoaded=isLoaded;
        }
        
                

        /// <summary>
        /// Creates the shared test repository once and keeps it for later calls; every instance and
        /// GetRepo call in test mode then shares one item list.
        /// </summary>
        static void SetTestRepo(){
            _testRepo = _testRepo ?? new TestRepository<PaymentStatus>(new ZenvaLixDB());
        }        
        
        /// <summary>
        /// Drops the shared test repository and builds a fresh empty one, so items set up by an
        /// earlier test do not carry over.
        /// </summary>
        public static void ResetTestRepo(){
            _testRepo = null;
            SetTestRepo();
        }
        
        /// <summary>
        /// Replaces the shared test item list with the given list itself, so later changes to that
        /// list show up in the repository.
        /// </summary>
        public static void Setup(List<PaymentStatus> testlist){
            SetTestRepo();
             _testRepo._items=testlist;
        }
        
        public static void Setup(PaymentStatus item){
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        
        /// <summary>
        /// Adds the given number of new, default-valued records to the test items; zero or a
        /// negative count adds none.
        /// </summary>
        public static void Setup(int testItems){
                SetTestRepo();
                for(int i=0;i<testItems;i++){
                    PaymentStatus item=new PaymentStatus();
                    _testRepo._items.Add(item);    
                }
        }     
        
        
        
        public bool IsNew() {
               return _isNew;
        }
        
        public void SetIsNew(bool isNew){
               _isNew=isNew;
        }
        
        bool _isLoaded;

        public bool IsLoaded() {
            return _isLoaded;
        }

        /// <summary>
        /// A record counts as dirty once any column property has been set, even when it was set to
        /// the value it already had.
        /// </summary>
        public bool IsDirty() {
            return _dirtyColumns.Count>0;
        }
        
        List<IColumn> _dirtyColumns;
        
        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }
        
        ZenvaLixDB _db;

        /// <summary>
        /// Creates an instance of the PaymentStatus class
        /// using database's lazy loading architecture.
        /// </summary>
        public PaymentStatus(string connectionString, string providerName) {
            // The instance binds to a ZenvaLixDB built from the connection string and provider
            // name passed in, or to the shared ZenvaLixDB.Instance when the connection
            // string is null or empty.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
        /// <summary>
        /// Test mode is on only when the provider's connection string is exactly "test", ignoring
        /// case; then the shared in-memory repository replaces the SubSonic one.
        /// </summary>
        private void Init() {
            TestMode = (_db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase));
            _dirtyColumns = new List<IColumn>();            
            
            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<PaymentStatus>(_db);
            }
            // The table schema is static and read only by the first instance, so every later
            // instance reuses that first table, whichever repository it came from.
            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            // A newly built record is treated as new, so Save inserts it unless a load or SetIsNew
            // changes this.
            _isNew = true;
        }

        /// <summary>
        /// Creates an instance of the PaymentStatus class
        /// using database's lazy loading architecture.
        /// </summary>
        public PaymentStatus() {
            _db = ZenvaLixDB.Instance;
            Init();
        }
        
        public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }
        
        /// <summary>
        /// Creates an instance of the PaymentStatus class
        /// using database's lazy loading architecture. Then populates the class with 
        /// an object.
        /// </summary>
        public PaymentStatus(Expression<Func<PaymentStatus, bool>> expression):this() {
            // IsLoaded reflects whether the repository found a row matching the expression; the
            // record stays new either way.
            _isLoaded = _repo.Load(this,expression);
        }	
		/// <summary>
		/// Returns the default IRepository (SubSonicRepository) based on the supplied parameters.
		/// </summary>
		/// <param name="connectionString">The name of the connection string in web.config.</param>
		/// <param name="providerName">The name of the provider.</param>
		/// <returns></returns>
		internal static IRepository<PaymentStatus> GetRepo(string connectionString, string providerName){
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
            // A null or empty connection string falls back to the default ZenvaLixDB; otherwise
            // the named connection and provider are used.
            if(String.IsNullOrEmpty(connectionString)) {
                db = new ZenvaLixDB();
            } else {
                db = new ZenvaLixDB(connectionString, providerName);            
            }
            
            IRepository<PaymentStatus> repo;
            if (db.TestMode) {
                SetTestRepo();
                repo = _testRepo;
            } else {
                
                repo = new SubSonicRepository<PaymentStatus>(db);
            }
            return repo;
		}

		/// <summary>
		/// Uses the default database by passing an empty connection string to the overload above.
		/// </summary>
		internal static IRepository<PaymentStatus> GetRepo(){
			return GetRepo("","");
		}

        /// <summary>
        /// When several rows match, only the first one in repository order is returned; when none
        /// match the result is null.
        /// </summary>
        public static PaymentStatus SingleOrDefault(Expression<Func<PaymentStatus, bool>> expression) {
            IRepository<PaymentStatus> repo = GetRepo();

            var query = repo.Find(expression);
            PaymentStatus single = null;
            // The query is run twice here: once to count the matches and once to list them.
            if (query.Count() > 0) {

                single = query.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        } 
        
        public static PaymentStatus SingleOrDefault(Expression<Func<PaymentStatus, bool>> expression, string connectionString, string providerName) {
            IRepository<PaymentStatus> repo = GetRepo(connectionString, providerName);

            var query = repo.Find(expression);
            PaymentStatus single = null;
            if (query.Count() > 0) {

                single = query.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }         
        
         /// <summary>
         /// Runs Any on the repository's IQueryable, so the expression is evaluated by the
         /// repository rather than on a loaded list.
         /// </summary>
         public static bool Exists(Expression<Func<PaymentStatus, bool>> expression, string connectionString, string providerName) {
            return All(connectionString,providerName).Any(expression);
        }
        
        public static bool Exists(Expression<Func<PaymentStatus, bool>> expression) {
            return All().Any(expression);
        }   
                

        public static IList<PaymentStatus> Find(Expression<Func<PaymentStatus, bool>> expression) {
            IRepository<PaymentStatus> repo = GetRepo();
            return repo.Find(expression).ToList();
        }		
        
        public static IList<PaymentStatus> Find(Expression<Func<PaymentStatus, bool>> expression, string connectionString, string providerName) {
            IRepository<PaymentStatus> repo = GetRepo(connectionString,providerName);
            return repo.Find(expression).ToList();
        }		        
        /// <summary>
        /// Returns an IQueryable of type PaymentStatus
        /// </summary>
        public static IQueryable<PaymentStatus> All(string connectionString, string providerName) {
            
            return GetRepo(connectionString,providerName).GetAll();
        }

        /// <summary>
        /// Returns an IQueryable of type PaymentStatus
        /// </summary>
        public static IQueryable<PaymentStatus> All() {            
            
            return GetRepo().GetAll();
        } 
        
        /// <summary>
        /// Returns a paged IQueryable of type PaymentStatus
        /// </summary>
        public static PagedList<PaymentStatus> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
         
            
            return GetRepo(connectionString,providerName).GetPaged(sortBy,pageIndex,pageSize);
        }

        /// <summary>
        /// Returns a paged IQueryable of type PaymentStatus
        /// </summary>
        public static PagedList<PaymentStatus> GetPaged(string sortBy, int pageIndex, int pageSize) {
         
            
            return GetRepo().GetPaged(sortBy,pageIndex,pageSize);
        }
        
        /// <summary>
        /// Returns a paged IQueryable of type PaymentStatus
        /// </summary>
        public static PagedList<PaymentStatus> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
         
            
            return GetRepo(connectionString,providerName).GetPaged(pageIndex,pageSize);
        }

        /// <summary>
        /// Returns a paged IQueryable of type PaymentStatus
        /// </summary>
        public static PagedList<PaymentStatus> GetPaged(int pageIndex, int pageSize) {
         
            
            return GetRepo().GetPaged(pageIndex,pageSize);
        }

        #endregion

        
        #region Props
        
			  
		#region ForeignKey Properties

		// no foreign keys
		#endregion

		/// <summary>
		/// Returns the IQueryable collection of  Payment Items,
		/// Filtered by the current PrimaryKey
		/// </summary>	
		public IQueryable<Payment> Payments {
			// Builds a fresh query against the Payment repository on each read, keyed by the
			// current PaymentStatusId; nothing is cached.
			get {
				IRepository<Payment> repo=Payment.GetRepo();	
				return repo.GetAll().Where(items=>items.PaymentStatusId==_PaymentStatusId);
			}
		}
        
		int _PaymentStatusId;	      
		/// <summary>
		/// Gets or sets the PaymentStatusId column value.
		/// </summary>
		/// <value>System.Int32</value>
		public int PaymentStatusId {
			get {
				return _PaymentStatusId;
			}
			// Setting a column records it as dirty only once, and only when the column is in the
			// schema table.
			set {
				_PaymentStatusId = value;
                IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name=="PaymentStatusId");
                if(col!=null && !_dirtyColumns.Any(x=>x.Name==col.Name))
					_dirtyColumns.Add(col);

			}
		}
		  
		string _Name;	      
		/// <summary>
		/// Gets or sets the Name column value.
		/// </summary>
		/// <value>System.String</value>
		public string Name {
			get {
				return _Name;
			}
			set {
				_Name = value;
                IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name=="Name");
                if(col!=null && !_dirtyColumns.Any(x=>x.Name==col.Name))
					_dirtyColumns.Add(col);

			}
		}
		
	#endregion
    
	#region Update/ Insert PKs & SimpleRepo
	/// <summary>
	/// In test mode these return an empty command from the provider instead of building SQL from
	/// the record.
	/// </summary>
	public DbCommand  GetUpdateCommand(){
		if(TestMode){
			return _db.DataProvider.CreateCommand();
		}
		return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
	}
	
	public DbCommand  GetInsertCommand(){
		if(TestMode){
			return _db.DataProvider.CreateCommand();
		}
		return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
	}
	
	public DbCommand GetDeleteCommand(){
		if(TestMode){
			return _db.DataProvider.CreateCommand();
		}
		return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
	}
	/// <summary>
	/// Updates the record using the default IDataProvider.
	/// </summary>
	public void Update(){
		this.Update(_db.DataProvider);
	}                          

     /// <summary>
     /// When no column is dirty, nothing is sent; the provider argument goes to the repository only
     /// when an update runs.
     /// </summary>
     public void Update(IDataProvider provider){
        if(_dirtyColumns.Count>0){
            _repo.Update(this,provider);
		}
	}                          
     
   
    
    
	/// <summary>
	/// Adds an instance of a PaymentStatus
	/// using the default IDataProvider (from the ZenvaLixDB) 
	/// and an ISubSonicRepository.
	/// </summary>
	public void Add(){
		this.Add(_db.DataProvider);
	}
	
	/// <summary>
	/// Adds the specified provider.
	/// </summary>
	/// <param name="provider">The provider.</param>
	public void Add(IDataProvider provider){
	    SetKeyValue(_repo.Add(this,provider));	
	    _isNew = false;
	}
	/// <summary>
	/// Saves a record to the database using a 
	/// provider and ISubSonicRepository. If the PaymentStatus is new, 
	/// it will insert, otherwise it will update
	/// </summary>
	public void Save(){
		this.Save(_db.DataProvider);
	}
	
	/// <summary>
	/// Saves the specified provider.
	/// </summary>
	/// <param name="provider">The provider.</param>
	public void Save(IDataProvider provider){
		if(_isNew){
			this.Add(provider);
        }else{
           this.Update(provider);
        }
        _isNew = false;
	}
    /// <summary>
    /// Deletes by the current key value only; the provider argument is not used.
    /// </summary>
    public void Delete(IDataProvider provider) {
        _repo.Delete(KeyValue());
    }

    public void Delete() {
        this.Delete(_db.DataProvider);
    }

    public static void Delete(Expression<Func<PaymentStatus, bool>> expression) {
        IRepository<PaymentStatus> repo = GetRepo();
        repo.DeleteMany(expression);
    }
   

    public void Load(IDataReader rdr) {
        Load(rdr, true);
    }

    /// <summary>
    /// Reads only the first row. With no row, IsLoaded becomes false and the record keeps its new
    /// state; a mapping error clears IsLoaded and is rethrown. The reader is disposed when
    /// closeReader is set, but not when an exception is thrown.
    /// </summary>
    public void Load(IDataReader rdr, bool closeReader) {
        if (rdr.Read()) {
            try {
                rdr.Load(this);
                _isNew = false;
                _isLoaded = true;
            } catch {
                _isLoaded = false;
                throw;
            }
        } else
            _isLoaded = false;
        if (closeReader)
            rdr.Dispose();
    }

    #endregion

    #region Querying

	#region Joins
    #endregion

    #endregion
       
	#region Custom Members
	#endregion
	#region Key specifics
	
	public string  KeyName(){
		 return "PaymentStatusId";
	}
	public object KeyValue(){
		return PaymentStatusId;
	}
	/// <summary>
	/// Converts the value to int and sets it through the property named by KeyName, so the column
	/// also becomes dirty.
	/// </summary>
	public void  SetKeyValue(object value){
	    if (value != null && value != DBNull.Value) {
			object o=value.ChangeTypeTo<int>();
            this.GetType().GetProperty(this.KeyName()).SetValue(this,o,null);
        }
	}
	/// <summary>
	/// Gives an empty string when Name is null.
	/// </summary>
	public override string  ToString(){
		return Name ?? String.Empty;
	}
	/// <summary>
	/// Two PaymentStatus objects are equal when their key values are equal, so two new records that
	/// both have key 0 compare equal. Null is not equal.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj != null && obj.GetType() == typeof(PaymentStatus)) {
		    PaymentStatus u=(PaymentStatus)obj;
			return object.Equals(u.KeyValue(), this.KeyValue());
        }
        return base.Equals(obj);
    }

   
    
    public string DescriptorValue() {
        return Name.ToString();
    }
    
    public string DescriptorColumn() {
        return "Name";
    }
	public static string GetKeyColumn() {
        return "PaymentStatusId";
    }
	
    public static string GetDescriptorColumn() {
        return "Name";
    }
	#endregion
}
}
