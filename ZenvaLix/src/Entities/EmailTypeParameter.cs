/*
 * Maps rows of the EmailTypeParameter table, keyed by EmailParameterId, to an active-record object
 * built on SubSonic. Static members get a repository from GetRepo, which first calls the licensing
 * check and then picks either a shared in-memory test repository or a SubSonic repository, and
 * pass queries, paging and bulk deletes to it. Instances keep their own database and repository,
 * record which columns have been assigned in a dirty list, and use the new and loaded flags to
 * decide whether Save inserts or updates. The table schema is cached in a static field when the
 * first instance is constructed, and the property setters and Columns read it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using SubSonic;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Query;
using SubSonic.Linq.Structure;
using SubSonic.Repository;
using SubSonic.Extensions;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities {
    /// <summary>
    /// Table: EmailTypeParameter
    /// Primary Key: EmailParameterId
    /// </summary>
    public class EmailTypeParameter : IActiveRecord {
        /// <summary>
        /// Called by SingleOrDefault after a fetch, so the returned object reports itself as
        /// loaded.
        /// </summary>
        public void SetIsLoaded(bool isLoaded){
            _isLoaded = isLoaded;
        }

        #region Built-in testing
        static IList<EmailTypeParameter> TestItems;
        /// <summary>
        /// One test repository shared by every instance and static call that runs in test mode; it
        /// is created lazily by SetTestRepo and kept until ResetTestRepo replaces it.
        /// </summary>
        static TestRepository<EmailTypeParameter> _testRepo;
        public bool TestMode=false;

        static void SetTestRepo() {
           // Creates the repository only when none exists, so repeated calls keep the items
           // already set up.
           _testRepo = _testRepo ?? new TestRepository<EmailTypeParameter>(new ZenvaLixDB());
        }
        /// <summary>
        /// Discards the shared test repository and its items, then creates an empty one.
        /// </summary>
        public static void ResetTestRepo() {
          _testRepo =null;
          SetTestRepo();
        }
        
        /// <summary>
        /// Replaces the test repository's item list with the caller's list object rather than
        /// copying its items.
        /// </summary>
        public static void Setup(List<EmailTypeParameter> testlist) {
            SetTestRepo();
            _testRepo._items=testlist;
        }

        public static void Setup(EmailTypeParameter item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }

        /// <summary>
        /// Adds the given number of default-constructed records; zero or a negative count adds
        /// nothing.
        /// </summary>
        public static void Setup(int testItems) {
            SetTestRepo();
            for(int i=0;i<testItems;i++){
                var item=new EmailTypeParameter();
                _testRepo._items.Add(item);
            }
        }
        #endregion
        
        /// <summary>
        /// Repository this instance uses for loading, saving and deleting; Init chooses it.
        /// </summary>
        IRepository<EmailTypeParameter> _repo;
        
        /// <summary>
        /// Table schema shared by all instances. It is taken from the first repository's GetTable
        /// and not refreshed afterwards, and the property setters look up columns in it.
        /// </summary>
        static ITable tbl;
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Columns assigned through the property setters since construction, each held at most
        /// once; IsDirty and Update depend on it.
        /// </summary>
        List<IColumn> _dirtyColumns;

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
        /// True once any mapped property has been assigned, even to the value it already held,
        /// because the setters do not compare values.
        /// </summary>
        public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }

        /// <summary>
        /// This constructor will ensure that you have a typesafe schema to code against - 
        /// Useful for LINQ and Intellisense.
        /// </summary>
        public EmailTypeParameter(string connectionString, string providerName) {
            // The instance binds to the database given by the connection string and provider name; a
            // null or empty connection string binds to the shared ZenvaLixDB.Instance.
            _db=String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        /// <summary>
        /// Shared by both constructors: sets test mode only when the connection string equals
        /// "test" ignoring case, picks the repository, caches the schema once, and marks the record
        /// new so that Save inserts it.
        /// </summary>
        void Init() {
            TestMode=_db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
            
            _dirtyColumns=new List<IColumn>();
            
			if(TestMode){
			  SetTestRepo();
			  _repo=_testRepo;
			}else{
			    _repo = new SubSonicRepository<EmailTypeParameter>(_db);
			}
            
            if(tbl==null){
                tbl=_repo.GetTable();
            }
            _isNew=true;
        }
        
        ZenvaLixDB _db;
        /// <summary>
        /// Binds to the shared ZenvaLixDB.Instance.
        /// </summary>
        public EmailTypeParameter() {
            _db=ZenvaLixDB.Instance;
            Init();
        }
        
        public IList<IColumn> Columns{
            get{
                return tbl.Columns;
            }
        }
        
        /// <summary>
        /// Runs the default constructor first, so the default database and repository are used,
        /// then asks the repository to fill this object from the expression; IsLoaded holds the
        /// result the repository reports.
        /// </summary>
        public EmailTypeParameter(Expression<Func<EmailTypeParameter, bool>> expression) : this() {
            _isLoaded=_repo.Load(this,expression);
        }

		/// <summary>
		/// Every static query, paging call and bulk delete goes through here, so the licensing
		/// check runs on each of them. An empty connection string gives a newly constructed
		/// ZenvaLixDB rather than the shared Instance the instance constructors use, and test mode
		/// is read from that database's TestMode, not from the connection string text.
		/// </summary>
		static internal IRepository<EmailTypeParameter> GetRepo(string connectionString, string providerName) {
		    LicensingService.AuthenticateLicense();
		    
			var _db=String.IsNullOrEmpty(connectionString) ? new ZenvaLixDB() : new ZenvaLixDB(connectionString,providerName);
			IRepository<EmailTypeParameter> _repo;
			if(_db.TestMode){
			    SetTestRepo();
			    _repo=_testRepo;
			}else{
			    _repo = new SubSonicRepository<EmailTypeParameter>(_db);
			}
			return _repo;
        }
		static internal IRepository<EmailTypeParameter> GetRepo() {
			return GetRepo("","");
		}

        /// <summary>
        /// Takes the first result, marks it loaded and not new so that a later Save on it updates
        /// instead of inserting, and returns null when nothing matches.
        /// </summary>
        public static EmailTypeParameter SingleOrDefault(Expression<Func<EmailTypeParameter, bool>> expression) {
            var repo=GetRepo();
            var results=repo.Find(expression);
            EmailTypeParameter single=null;
            if (results.Count() > 0) {
            	single=results.ToList()[0];
				single.SetIsLoaded(true);
				single.SetIsNew(false);
            }
            return single;
        }
        public static EmailTypeParameter SingleOrDefault(Expression<Func<EmailTypeParameter, bool>> expression,string connectionString, string providerName) {
			var repo=GetRepo(connectionString,providerName);
            var results=repo.Find(expression);
            EmailTypeParameter single=null;
            if (results.Count() > 0) {
            	single=results.ToList()[0];
				single.SetIsLoaded(true);
				single.SetIsNew(false);
            }
            return single;
        }
        /// <summary>
        /// Applies the expression through Any on the All() query, so no record objects are returned
        /// here.
        /// </summary>
        public static bool Exists(Expression<Func<EmailTypeParameter, bool>> expression,string connectionString, string providerName) {
            return All(connectionString,providerName).Any(expression);
        }
		public static bool Exists(Expression<Func<EmailTypeParameter, bool>> expression) {
		    return All().Any(expression);
		}
        /// <summary>
        /// ToList runs the query at once, unlike All, which returns a query that runs only when
        /// enumerated.
        /// </summary>
        public static IList<EmailTypeParameter> Find(Expression<Func<EmailTypeParameter, bool>> expression) {
            var repo=GetRepo();
            return repo.Find(expression).ToList();
        }       
        public static IList<EmailTypeParameter> Find(Expression<Func<EmailTypeParameter, bool>> expression,string connectionString, string providerName) {
			var repo=GetRepo(connectionString,providerName);
            return repo.Find(expression).ToList();
        }           
        public static IQueryable<EmailTypeParameter> All(string connectionString, string providerName) {
            return GetRepo(connectionString,providerName).GetAll();
        }
        public static IQueryable<EmailTypeParameter> All() {
            return GetRepo().GetAll();
        }
        
        /// <summary>
        /// All four paging overloads pass straight to the repository; the overloads without sortBy
        /// leave the order to it.
        /// </summary>
        public static PagedList<EmailTypeParameter> GetPaged(string sortBy, int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<EmailTypeParameter> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<EmailTypeParameter> GetPaged(int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(pageIndex, pageSize);
        }
        
        public static PagedList<EmailTypeParameter> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

        public string KeyName() {return "EmailParameterId";}

        public object KeyValue() {return this.EmailParameterId;}
        
        /// <summary>
        /// Null and DBNull are ignored, leaving the key unchanged. Any other value is converted to
        /// int and written through the EmailParameterId property found by reflection, so the key
        /// column also enters the dirty list; for example a returned long 17 sets EmailParameterId
        /// to 17.
        /// </summary>
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value) {
                var setter = this.GetType().GetProperty(this.KeyName());
                var val=value.ChangeTypeTo<int>();
                setter.SetValue(this,val,null);
            }
        }
        
        public override string ToString() {
            return this.EmailParameterId.ToString();
        }

        /// <summary>
        /// Two EmailTypeParameter objects are equal when their EmailParameterId values are equal,
        /// because the boxed ints are compared by value, so two separate instances both holding 5
        /// compare equal. A subclass instance or any other type falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj){
        		if(obj != null && obj.GetType()==typeof(EmailTypeParameter)){
        			EmailTypeParameter compare=(EmailTypeParameter)obj;	
        			return object.Equals(compare.KeyValue(),this.KeyValue());
        		}else{
        			return false || base.Equals(obj);
        		}
        }

        /// <summary>
        /// The key also serves as the descriptor, so DescriptorValue and ToString give the same
        /// text.
        /// </summary>
        public string DescriptorValue() {
            return this.EmailParameterId.ToString();
        }

        public string DescriptorColumn() {
            return "EmailParameterId";
        }
        public static string GetKeyColumn() {
            return "EmailParameterId";
        }
        public static string GetDescriptorColumn() {
            return "EmailParameterId";
        }

        #region ForeignKey Properties
        
        
        /// <summary>
        /// Returns an EmailParameter ActiveRecord class based on the EmailParameterId column
        /// 
        /// FKey Table: EmailTypeParameter
        /// Foreign Key Table: EmailParameter
        /// </summary>
        public IQueryable<EmailParameter> EmailParameters {
            // Builds a query over the EmailParameter table filtered by this record's
            // EmailParameterId; no rows are read until it is enumerated.
            get {
                var repo= EmailParameter.GetRepo();
                return repo.GetAll().Where(items => items.EmailParameterId==this._EmailParameterId);
            }
        }
            
        /// <summary>
        /// Returns an EmailType ActiveRecord class based on the EmailTypeId column
        /// 
        /// FKey Table: EmailTypeParameter
        /// Foreign Key Table: EmailType
        /// </summary>
        public IQueryable<EmailType> EmailTypes {
            // Builds a query over the EmailType table filtered by this record's EmailTypeId.
            get {
                var repo= EmailType.GetRepo();
                return repo.GetAll().Where(items => items.EmailTypeId==this._EmailTypeId);
            }
        }
            
        #endregion
    
        
        
        #region Columns Struct
        
		        
		int _EmailTypeId;
        /// <summary>
        ///Gets sets the value
        /// </summary>
        [Bindable(true)]
        public int EmailTypeId {
            get { return _EmailTypeId; }
            // Stores the value, then adds the schema column named EmailTypeId to the dirty list
            // unless a column of that name is already there. If the cached schema has no such
            // column, this assignment alone does not make the record dirty.
            set {
                _EmailTypeId = value;
                var col=tbl.Columns.SingleOrDefault(x => x.Name == "EmailTypeId");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        
               

        
		int _EmailParameterId;
        /// <summary>
        ///Gets sets the value
        /// </summary>
        [Bindable(true)]
        public int EmailParameterId {
            get { return _EmailParameterId; }
            // Same dirty tracking as EmailTypeId; SetKeyValue also passes through this setter
            // after an insert.
            set {
                _EmailParameterId = value;
                var col=tbl.Columns.SingleOrDefault(x => x.Name == "EmailParameterId");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        
               

        
        #endregion

        
        
        #region IActiveRecord Members

        #region Update/Insert/Delete Commands

        /// <summary>
        /// Gets the update command.
        /// </summary>
        /// <returns></returns>
        public DbCommand GetUpdateCommand() {
        	// In test mode this returns an empty command from the provider instead of building
        	// SQL; otherwise the SubSonic update query built from this object's values is turned
        	// into a DbCommand.
        	if(TestMode){
             return _db.DataProvider.CreateCommand();
        	}
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        
        /// <summary>
        /// Gets the insert command.
        /// </summary>
        /// <returns></returns>
        public DbCommand GetInsertCommand() {
        	// Same test-mode shortcut as the update command, here for the insert query.
        	if(TestMode){
             return _db.DataProvider.CreateCommand();
        	}
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        
        /// <summary>
        /// Gets the delete command.
        /// </summary>
        /// <returns></returns>
        public DbCommand GetDeleteCommand() {
        	// Same test-mode shortcut, here for the delete query.
        	if(TestMode){
             return _db.DataProvider.CreateCommand();
        	}
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        
        
        

        #endregion
        
        /// <summary>
        /// Updates the record
        /// </summary>
        public void Update() {
            Update(_db.DataProvider);
        }
        /// <summary>
        /// Does nothing when no column has been assigned, so a loaded but untouched record is not
        /// sent to the repository.
        /// </summary>
        public void Update(IDataProvider provider){
			if(_dirtyColumns.Count>0){
                _repo.Update(this,provider);
            }
        }
        
        /// <summary>
        /// Adds the record
        /// </summary>
        public void Add() {
            Add(_db.DataProvider);
        }
        
        public void Add(IDataProvider provider){
            // The repository returns the new key, which SetKeyValue copies into EmailParameterId;
            // a null result leaves the key as it was.
            var item=_repo.Add(this,provider);
            SetKeyValue(item);
            _isNew=false;
        }
        
        /// <summary>
        /// Saves the record
        /// </summary>
        public void Save() {
            Save(_db.DataProvider);
        }
        
        /// <summary>
        /// Saves using the passed-in provider
        /// </summary>
        /// <param name="provider"></param>
        public void Save(IDataProvider provider) {
            // Chooses insert or update from _isNew, which starts true in Init and is cleared by
            // Add, Load and SingleOrDefault; afterwards the record is treated as existing either
            // way.
            if(_isNew){
                Add(provider);
            }else{
                Update(provider);
            }
            _isNew=false;
        }


        /// <summary>
        /// Destroys the record at id
        /// </summary>
        public void Delete(IDataProvider provider){
        	// Deletes by the current key value through this instance's repository.
        	_repo.Delete(KeyValue());
        }
        
        public void Delete() {
            this.Delete(_db.DataProvider);
        }

        /// <summary>
        /// Removes every row matching the expression, using the default repository rather than any
        /// instance's.
        /// </summary>
        public static void Delete(Expression<Func<EmailTypeParameter, bool>> expression) {
			var repo=GetRepo();
	        repo.DeleteMany(expression);
        }


        /// <summary>
        /// The default overload disposes the reader after loading.
        /// </summary>
        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }
        /// <summary>
        /// Loads a rdr into the object - optionally closes the reader after Load (default is TRUE)
        /// </summary>
        /// <param name="rdr"></param>
        public void Load(IDataReader rdr, bool closeReader) {
            // Only the first row is read. A successful read marks the record existing and loaded;
            // an exception while mapping clears IsLoaded and is rethrown; an empty reader clears
            // IsLoaded and leaves IsNew as it was. When closeReader is true, the reader is
            // disposed afterwards.
            if (rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded=true;
                } catch {
                    _isLoaded=false;
                    throw;
                }
            }else{
                _isLoaded=false;
            }
            if(closeReader)
                rdr.Dispose();
        }
        
        #endregion
    }
}
