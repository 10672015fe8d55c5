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
        /// This is an ActiveRecord class which wraps the SystemVersion table.
        /// </summary>
        public class SystemVersion: IActiveRecord {
        static IList<SystemVersion> TestItems;
        static TestRepository<SystemVersion> _testRepo;
        public bool TestMode=false;
        
        
       IRepository<SystemVersion> _repo;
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
            _testRepo = _testRepo ?? new TestRepository<SystemVersion>(new ZenvaLixDB());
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
        public static void Setup(List<SystemVersion> testlist){
            SetTestRepo();
             _testRepo._items=testlist;
        }
        
        public static void Setup(SystemVersion item){
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        
        public static void Setup(int testItems){
                SetTestRepo();
                for(int i=0;i<testItems;i++){
                    SystemVersion item=new SystemVersion();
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

        public bool IsDirty() {
            return _dirtyColumns.Count>0;
        }
        
        List<IColumn> _dirtyColumns;
        
        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }
        
        ZenvaLixDB _db;

        /// <summary>
        /// Creates an instance of the SystemVersion class
        /// using database's lazy loading architecture.
        /// </summary>
        public SystemVersion(string connectionString, string providerName) {
            // The instance binds to the database given by the connection string and provider name; a
            // null or empty connection string binds to the shared ZenvaLixDB.Instance.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
        /// <summary>
        /// Test mode is on only when the connection string is exactly "test", ignoring case. The
        /// table schema is static and is read only by the first instance.
        /// </summary>
        private void Init() {
            TestMode = (_db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase));
            _dirtyColumns = new List<IColumn>();            
            
            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<SystemVersion>(_db);
            }
            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            _isNew = true;
        }

        /// <summary>
        /// Creates an instance of the SystemVersion class
        /// using database's lazy loading architecture.
        /// </summary>
        public SystemVersion() {
            _db = ZenvaLixDB.Instance;
            Init();
        }
        
        public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }
        
        /// <summary>
        /// Creates an instance of the SystemVersion class
        /// using database's lazy loading architecture. Then populates the class with 
        /// an object.
        /// </summary>
        public SystemVersion(Expression<Func<SystemVersion, bool>> expression):this() {
            _isLoaded = _repo.Load(this,expression);
        }	
		/// <summary>
		/// Returns the default IRepository (SubSonicRepository) based on the supplied parameters.
		/// </summary>
		/// <param name="connectionString">The name of the connection string in web.config.</param>
		/// <param name="providerName">The name of the provider.</param>
		/// <returns></returns>
		internal static IRepository<SystemVersion> GetRepo(string connectionString, string providerName){
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
            if(String.IsNullOrEmpty(connectionString)) {
                db = new ZenvaLixDB();
            } else {
                db = new ZenvaLixDB(connectionString, providerName);            
            }
            
            IRepository<SystemVersion> repo;
            if (db.TestMode) {
                SetTestRepo();
                repo = _testRepo;
            } else {
                
                repo = new SubSonicRepository<SystemVersion>(db);
            }
            return repo;
		}

		internal static IRepository<SystemVersion> GetRepo(){
			return GetRepo("","");
		}

        /// <summary>
        /// When several rows match, only the first one is returned; when none match the result is
        /// null. The query is run twice, once to count and once to list.
        /// </summary>
        public static SystemVersion SingleOrDefault(Expression<Func<SystemVersion, bool>> expression) {
            IRepository<SystemVersion> repo = GetRepo();

            var query = repo.Find(expression);
            SystemVersion single = null;
            if (query.Count() > 0) {

                single = query.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        } 
        
        public static SystemVersion SingleOrDefault(Expression<Func<SystemVersion, bool>> expression, string connectionString, string providerName) {
            IRepository<SystemVersion> repo = GetRepo(connectionString, providerName);

            var query = repo.Find(expression);
            SystemVersion single = null;
            if (query.Count() > 0) {

                single = query.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }         
        
         public static bool Exists(Expression<Func<SystemVersion, bool>> expression, string connectionString, string providerName) {
            return All(connectionString,providerName).Any(expression);
        }
        
        public static bool Exists(Expression<Func<SystemVersion, bool>> expression) {
            return All().Any(expression);
        }   
                

        public static IList<SystemVersion> Find(Expression<Func<SystemVersion, bool>> expression) {
            IRepository<SystemVersion> repo = GetRepo();
            return repo.Find(expression).ToList();
        }		
        
        public static IList<SystemVersion> Find(Expression<Func<SystemVersion, bool>> expression, string connectionString, string providerName) {
            IRepository<SystemVersion> repo = GetRepo(connectionString,providerName);
            return repo.Find(expression).ToList();
        }		        
        /// <summary>
        /// Returns an IQueryable of type SystemVersion
        /// </summary>
        public static IQueryable<SystemVersion> All(string connectionString, string providerName) {
            
            return GetRepo(connectionString,providerName).GetAll();
        }

        /// <summary>
        /// Returns an IQueryable of type SystemVersion
        /// </summary>
        public static IQueryable<SystemVersion> All() {            
            
            return GetRepo().GetAll();
        } 
        
        /// <summary>
        /// Returns a paged IQueryable of type SystemVersion
        /// </summary>
        public static PagedList<SystemVersion> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
         
            
            return GetRepo(connectionString,providerName).GetPaged(sortBy,pageIndex,pageSize);
        }

        /// <summary>
        /// Returns a paged IQueryable of type SystemVersion
        /// </summary>
        public static PagedList<SystemVersion> GetPaged(string sortBy, int pageIndex, int pageSize) {
         
            
            return GetRepo().GetPaged(sortBy,pageIndex,pageSize);
        }
        
        /// <summary>
        /// Returns a paged IQueryable of type SystemVersion
        /// </summary>
        public static PagedList<SystemVersion> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
         
            
            return GetRepo(connectionString,providerName).GetPaged(pageIndex,pageSize);
        }

        /// <summary>
        /// Returns a paged IQueryable of type SystemVersion
        /// </summary>
        public static PagedList<SystemVersion> GetPaged(int pageIndex, int pageSize) {
         
            
            return GetRepo().GetPaged(pageIndex,pageSize);
        }

        #endregion

        
        #region Props
        
			  
		int _SchemaVersion;	      
		/// <summary>
		/// Gets or sets the SchemaVersion column value.
		/// </summary>
		/// <value>System.Int32</value>
		public int SchemaVersion {
			get {
				return _SchemaVersion;
			}
			// Setting the version records the column as dirty, even when the new value equals the
			// old one.
			set {
				_SchemaVersion = value;
                IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name=="SchemaVersion");
                if(col!=null && !_dirtyColumns.Any(x=>x.Name==col.Name))
					_dirtyColumns.Add(col);

			}
		}
		
	#endregion
    
	#region Update/ Insert PKs & SimpleRepo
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
     /// When no column is dirty, nothing is sent to the repository.
     /// </summary>
     public void Update(IDataProvider provider){
        if(_dirtyColumns.Count>0){
            _repo.Update(this,provider);
            _dirtyColumns.Clear();
		}
	}                          
     
   
    
    
	/// <summary>
	/// Adds an instance of a SystemVersion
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
	/// provider and ISubSonicRepository. If the SystemVersion is new, 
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
    /// SchemaVersion is also the key, so this deletes the row holding the current version number;
    /// the provider argument is not used.
    /// </summary>
    public void Delete(IDataProvider provider) {
        _repo.Delete(KeyValue());
    }

    public void Delete() {
        this.Delete(_db.DataProvider);
    }

    public static void Delete(Expression<Func<SystemVersion, bool>> expression) {
        IRepository<SystemVersion> repo = GetRepo();
        repo.DeleteMany(expression);
    }
   

    public void Load(IDataReader rdr) {
        Load(rdr, true);
    }

    /// <summary>
    /// Reads only the first row. With no row, IsLoaded becomes false; on a mapping error IsLoaded
    /// is cleared and the error is rethrown before the reader is disposed.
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
	
	/// <summary>
	/// The schema version value itself serves as the key, so changing SchemaVersion changes which
	/// row is updated or deleted.
	/// </summary>
	public string  KeyName(){
		 return "SchemaVersion";
	}
	public object KeyValue(){
		return SchemaVersion;
	}
	public void  SetKeyValue(object value){
	    if (value != null && value != DBNull.Value) {
			object o=value.ChangeTypeTo<int>();
            this.GetType().GetProperty(this.KeyName()).SetValue(this,o,null);
        }
	}
	public override string  ToString(){
		return SchemaVersion.ToString();
	}
	/// <summary>
	/// Two SystemVersion objects are equal when their version numbers are equal. Null is not
	/// equal.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj != null && obj.GetType() == typeof(SystemVersion)) {
		    SystemVersion u=(SystemVersion)obj;
			return object.Equals(u.KeyValue(), this.KeyValue());
        }
        return base.Equals(obj);
    }

   
    
    public string DescriptorValue() {
        return SchemaVersion.ToString();
    }
    
    public string DescriptorColumn() {
        return "SchemaVersion";
    }
	public static string GetKeyColumn() {
        return "SchemaVersion";
    }
	
    public static string GetDescriptorColumn() {
        return "SchemaVersion";
    }
	#endregion
}
}
