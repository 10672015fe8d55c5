/*
 * Wraps the zenvaLix_CategoryTarget table as an active record with an integer key,
 * CategoryTargetId, and a Name column. Each instance picks its repository in Init: the shared
 * static test repository when the connection string is "test", or a SubSonicRepository otherwise.
 * The static query helpers instead get a repository through GetRepo, which runs a license check
 * first. Property setters record changed columns against a schema table that is cached statically.
 * Update only writes when a change is recorded, and Save chooses between insert and update from
 * the _isNew flag.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Linq.Expressions;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Collections;
using SubSonic.Extensions;
using SubSonic.Query;
using SubSonic.Repository;
using SubSonic.SqlGeneration.Schema;
using ZenvaLix.Licensing;
namespace ZenvaLix.Entities{
    /// <summary>
    /// This is an ActiveRecord class which wraps the CategoryTarget table.
    /// </summary>
    [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_CategoryTarget")]
    public class CategoryTarget: IActiveRecord
    {
  
	    /// <summary>
	    /// Set by Init from the connection string. It decides which repository is used and whether
	    /// the command builders return an empty command instead of generated SQL.
	    /// </summary>
	    public bool TestMode = false;
        static IList<CategoryTarget> testItems;
        /// <summary>
        /// Shared by every instance and every static helper running in test mode, so items added
        /// through Setup are visible to all of them.
        /// </summary>
        static TestRepository<CategoryTarget> _testRepo;
        /// <summary>
        /// Cached once, from the repository of whichever instance is constructed first. The Columns
        /// accessor and the dirty tracking in the property setters both read it.
        /// </summary>
        static ITable tbl;
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Columns assigned since construction. Update(IDataProvider) only calls the repository
        /// when this list is non-empty.
        /// </summary>
        List<IColumn> _dirtyColumns;
        ZenvaLixDB _db;
        int _CategoryTargetId;
        string _Name;

        public void SetIsLoaded(bool isLoaded){
            _isLoaded=isLoaded;
        }
   
        static void SetTestRepo(){
            // Creates the repository only when none exists, so repeated calls keep the items
            // already seeded.
            _testRepo=_testRepo ?? new TestRepository<CategoryTarget>(new ZenvaLixDB());
	    }
        public static void ResetTestRepo(){
            // Dropping the reference before SetTestRepo forces a fresh repository, which discards
            // all seeded items.
            _testRepo=null;
            SetTestRepo();
        }     
        public static void Setup(List<CategoryTarget> testlist){
            SetTestRepo();
            // Replaces the whole item list, unlike the other overloads, which append to it.
            _testRepo._items=testlist;
	    }
	
	    public static void Setup(CategoryTarget item)
	    {
		    SetTestRepo();
		    _testRepo._items.Add(item);
	    }
	
	    public static void Setup(int testItems)
	    {
		    SetTestRepo();
		    // Appends this many default-constructed items, each with key 0 and a null Name. For
		    // example, Setup(3) adds three such items.
		    for(int i=0;i<testItems;i++){
			    CategoryTarget item=new CategoryTarget();
			    _testRepo._items.Add(item);
		    }
	    }

        public bool IsNew(){
            return _isNew;
        }

        public void SetIsNew(bool isNew){
            _isNew=isNew;
        }

        public bool IsLoaded(){
            return _isLoaded;
        }

        public bool IsDirty(){
            return _dirtyColumns.Count>0;
        }

        public List<IColumn> GetDirtyColumns(){
            return _dirtyColumns;
        }
 
        IRepository<CategoryTarget> _repo;

		#region ctor
        public CategoryTarget(string connectionString, string providerName)
        {
		    // A null or empty connection string falls back to the shared ZenvaLixDB.Instance, and
		    // providerName is then ignored.
		    _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        public CategoryTarget()
        {
		    _db = ZenvaLixDB.Instance;
            Init();
        }
        
        void Init()
        {
	        //get our test mode from the connection string provider
	        TestMode = this._db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);

	        _dirtyColumns=new List<IColumn>();

	        if(TestMode){
		        SetTestRepo();
		        _repo=_testRepo;
	        }
	        else
	        {
		        _repo=new SubSonicRepository<CategoryTarget>(_db);
	        }

	        //setup the schema table
	        if(tbl==null)
	        {
                // Only the first constructed instance fills the static schema. Later instances
                // reuse it, even if they use a different connection.
                tbl = _repo.GetTable();
	        }
            // New instances start as unsaved, so their first Save inserts.
            _isNew=true;
        }
        
		#endregion

		#region Schema and Query Accessor
		public IList<IColumn> Columns {
		    get { return tbl.Columns; }
		}	
		
		public CategoryTarget(Expression<Func<CategoryTarget,bool>> expression):this(){
		
		    // The chained constructor has already run Init. This loads the first matching row into
		    // the current object, and _isLoaded reports whether a row was found.
		    _isLoaded=_repo.Load<CategoryTarget>(this,expression);
		}
		
 		#endregion
 		
 		#region Repo Overrides
		internal static IRepository<CategoryTarget> GetRepo(string connectionString, string providerName){
		    // Runs on every GetRepo call, so every static query, paging, Exists and static Delete
		    // helper goes through it.
		    LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
			if(String.IsNullOrEmpty(connectionString)){
			    // Unlike the constructors, an empty connection string here creates a new
			    // ZenvaLixDB rather than using the shared Instance.
			    db=new ZenvaLixDB();
			}else{
			    db=new ZenvaLixDB(connectionString,providerName);
			}
			IRepository<CategoryTarget> _repo;
			// Test mode is read from the database object here, not from the connection string
			// comparison that Init uses.
			if (db.TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            }else{
				_repo=new SubSonicRepository<CategoryTarget>(db);
			}			
			return _repo;
			
		}
		internal static IRepository<CategoryTarget> GetRepo(){
		    return GetRepo("","");
		}
		
	    public static CategoryTarget SingleOrDefault(Expression<Func<CategoryTarget, bool>> expression) {
			IRepository<CategoryTarget> _repo=GetRepo();			
            var results = _repo.Find(expression);
			var item=default(CategoryTarget);
			// Returns the first match without checking that it is unique. For example, two
			// matching rows yield the first one, and no match yields null.
			if(results.Count() > 0) {
				item=results.ToList()[0];
				item.SetIsLoaded(true);
			}
			return item;
        }
        	
		public static CategoryTarget SingleOrDefault(Expression<Func<CategoryTarget, bool>> expression, string connectionString, string providerName) {
			IRepository<CategoryTarget> _repo=GetRepo(connectionString,providerName);			
            var results = _repo.Find(expression);
			var item=default(CategoryTarget);
			if(results.Count() > 0) {
				item=results.ToList()[0];
				item.SetIsLoaded(true);
			}
			return item;
        }
        
	    public static bool Exists(Expression<Func<CategoryTarget, bool>> expression,string connectionString, string providerName) {
            // Any runs on the queryable returned by All, so the predicate is applied to the
            // repository's query.
            return CategoryTarget.All(connectionString,providerName).Any(expression);
        }
        
	    public static bool Exists(Expression<Func<CategoryTarget, bool>> expression) {
            return CategoryTarget.All().Any(expression);
        }

        public static IList<CategoryTarget> Find(Expression<Func<CategoryTarget, bool>> expression)  {
	        IRepository<CategoryTarget> _repo=GetRepo();
            return _repo.Find(expression).ToList();
        }

        public static IList<CategoryTarget> Find(Expression<Func<CategoryTarget, bool>> expression, string connectionString, string providerName)  {
	        IRepository<CategoryTarget> _repo=GetRepo(connectionString,providerName);
            return _repo.Find(expression).ToList();
        }
		
		public static IQueryable<CategoryTarget> All(string connectionString, string providerName){
            return GetRepo(connectionString,providerName).GetAll();
        }
        
        public static IQueryable<CategoryTarget> All(){
            return GetRepo().GetAll();
        }
		
		public static PagedList<CategoryTarget> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
			IRepository<CategoryTarget> _repo=GetRepo(connectionString,providerName);
            // sortBy is passed to the repository unchanged.
            return _repo.GetPaged(sortBy, pageIndex, pageSize);
        }
		
		public static PagedList<CategoryTarget> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }

		public static PagedList<CategoryTarget> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
			IRepository<CategoryTarget> _repo=GetRepo(connectionString,providerName);
            return _repo.GetPaged(pageIndex, pageSize);
        }
		
		public static PagedList<CategoryTarget> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
		
		#endregion

        #region Object overrides
        public string KeyName()
        {
            return "CategoryTargetId";
        }
        
        public object KeyValue() 
        {
            return this.CategoryTargetId;
        }
        
        public void SetKeyValue(object value) {
            // Null and DBNull leave the key as it is. Any other value is converted to int, so for
            // example a string "7" becomes 7.
            if(value!=null&&value!=DBNull.Value){
				int v=value.ChangeTypeTo<int>();
                var property = this.GetType().GetProperty(this.KeyName());
                // The key is set through the public property, so its setter also marks the key
                // column dirty.
                property.SetValue(this, v, null);
            }
	    }
	    
	    public override string ToString() {
			// Returns an empty string rather than null when Name is unset.
			return this.Name ?? String.Empty;
        }
        
         public override bool Equals(object obj) {
	        // Only an exact CategoryTarget type is compared by key. For example, two unsaved
	        // objects that both have key 0 compare as equal.
	        if (obj != null && obj.GetType() == typeof(CategoryTarget)){
	            CategoryTarget c = (CategoryTarget)obj;
                return object.Equals(c.KeyValue(), this.KeyValue());
	        }else{
			    // Any other object falls back to the base object equality, which compares
			    // references.
			    return base.Equals(obj);
		    }
        }
         
        public string DescriptorValue() {
			return this.Name.ToString();
        }
        public string DescriptorColumn(){
            return "Name";
        }
        public static string GetKeyColumn(){
            return "CategoryTargetId";
        }
        public static string GetDescriptorColumn(){
            return "Name";
        }
		#endregion
		

		#region Virtual List Properties
		
		public IQueryable<Target> Targets{
			get{
			    //this is an id query - grab the mgr and return
			    IRepository<Target> _targetRepo=Target.GetRepo();
			    // Each access fetches a repository and builds a deferred query that keeps Targets
			    // whose TargetId equals this object's key.
			    return _targetRepo.GetAll().Where(items=>items.TargetId==_CategoryTargetId);
            }
        }
		#endregion
    

		#region Props

        public int CategoryTargetId 
        {
            get {return _CategoryTargetId;}
            set 
            {
                _CategoryTargetId = value;
				
				// If the cached schema has no column with this name, the value is still stored but
				// is not marked dirty.
				var col=tbl.Columns.SingleOrDefault(x=>x.Name=="CategoryTargetId");
                if(col!=null)
                {
                    
                    // Checked by name, so setting the same property repeatedly records the column
                    // only once.
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
				}
            }
		}

        public string Name 
        {
            get {return _Name;}
            set 
            {
                _Name = value;
				
				var col=tbl.Columns.SingleOrDefault(x=>x.Name=="Name");
                if(col!=null)
                {
                    
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
				}
            }
		}
	
	
	 	#endregion

		#region Querying
		
		public DbCommand GetUpdateCommand()
        {
	        // In test mode a blank command from the provider is returned, and no SQL is generated.
	        if(TestMode) return _db.DataProvider.CreateCommand();
	        
	        return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        
        public DbCommand GetInsertCommand()
        {
          	if(TestMode) return _db.DataProvider.CreateCommand();
			
	        return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetDeleteCommand()
        {
          	if(TestMode) return _db.DataProvider.CreateCommand();
	        
	        return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
		}

		#endregion

    #region ActiveRecord methods


	    public void Update()
	    {
		    Update(_db.DataProvider);
	    }

	    public void Update(IDataProvider provider){
            // An object with no property assigned since construction is not written to the
            // repository.
            if(_dirtyColumns.Count>0) _repo.Update(this,provider);
	    }

	    public void Add()
	    {
		    Add(_db.DataProvider);
	    }

	    public void Add(IDataProvider provider){
		    // The repository's Add returns the new key, which SetKeyValue converts and stores on
		    // this object.
		    SetKeyValue(_repo.Add(this,provider));    
		    _isNew=false;
	    }

	    public void Save(){
	        Save(_db.DataProvider);
	    }

        public void Save(IDataProvider provider) {
            if(_isNew){
                Add(provider);
            }else{
                Update(provider);
            }
            // After any Save, later Saves update instead of inserting again.
            _isNew=false;
        }

	    public void Delete(IDataProvider provider) {
		    // Deletion is by key value only, through this instance's repository.
		    _repo.Delete(KeyValue());
	    }


        public void Delete(){
	        this.Delete(_db.DataProvider);
        }


      public static void Delete(Expression<Func<CategoryTarget, bool>> expression) {
          IRepository<CategoryTarget> _repo=GetRepo();		
	      // Removes every row matching the expression through the default repository from GetRepo.
	      _repo.DeleteMany(expression);
	      }


     
        public  void Load(IDataReader rdr){
            Load(rdr, true);
        }
        
        public  void Load(IDataReader rdr, bool closeReader){
            // Only one row is read. The reader is advanced past it whether or not it is closed
            // afterwards.
            if (rdr.Read()){
	        try
	        {
                // Filling the object goes through the property setters, so the loaded columns are
                // also marked dirty.
                rdr.Load(this);
                _isNew=false;
                _isLoaded=true;
	        }
	        catch
	        {
		        // The exception is rethrown, which skips the Dispose below, so the reader is left
		        // open in that case.
		        _isLoaded = false;
		        throw;
	        }
            }else{
		        //No records, because the "Read" failed
		        _isLoaded=false;
            }
            
            // Passing false keeps the reader open, so the caller can go on reading later rows.
            if(closeReader) rdr.Dispose();
        }
        #endregion
	}

}
