/*
 * Maps rows of the zenvaLix_PercentOffOrderTotalAward table, each with an integer key and a
 * decimal PercentOff, to active-record objects that query, load and persist themselves through
 * SubSonic repositories. Each instance picks its database in a constructor. Init then chooses
 * between a shared static in-memory test repository and a live SubSonicRepository, and caches the
 * table schema in a static field on first use. Property setters record changed columns in a
 * per-instance list that Update consults, and Save routes to Add or Update by the new-record flag.
 * Static query helpers build a fresh repository on every call through GetRepo.
 */
using System;
using System.Linq;
using SubSonic.Extensions;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Data;
using System.Data.Common;

namespace ZenvaLix.Entities
{
        /// <summary>
        /// Table: PercentOffOrderTotalAward
        /// Primary Key: PercentOffOrderTotalAwardId
        /// </summary>

        [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_PercentOffOrderTotalAward")]
        public class PercentOffOrderTotalAward: IActiveRecord
        {
            #region Built-in testing
            static System.Collections.Generic.IList<PercentOffOrderTotalAward> TestItems;
             /// <summary>
             /// Shared by every instance and every static helper of this type while test mode is
             /// on, so items placed through Setup are what test-mode queries and saves work
             /// against.
             /// </summary>
             static SubSonic.Repository.TestRepository<PercentOffOrderTotalAward> _testRepo;
             public bool TestMode = false;
            
            /// <summary>
            /// Builds the test repository only when none exists, so repeated calls keep the same
            /// item list.
            /// </summary>
            static void SetTestRepo(){
                _testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<PercentOffOrderTotalAward>(new ZenvaLixDB());
            }
            /// <summary>
            /// Discards the current test repository and its items, then builds an empty
            /// replacement.
            /// </summary>
            public static void ResetTestRepo(){
                _testRepo = null;
                SetTestRepo();
            }            
            public static void Setup(System.Collections.Generic.List<PercentOffOrderTotalAward> testlist){
                SetTestRepo();
                // Assigns the caller's list as the test repository's items instead of appending to
                // the existing ones.
                _testRepo._items = testlist;
            }
            public static void Setup(PercentOffOrderTotalAward item)
			{
                SetTestRepo();
				_testRepo._items.Add(item);
			}
			public static void Setup(int testItems)
			{
                SetTestRepo();
                // Adds that many default-constructed entities; a count of zero or less adds none.
                // Each one runs Init against the shared database instance.
                for (int i = 0; i < testItems; i++)
                {
                    var item = new PercentOffOrderTotalAward();
					_testRepo._items.Add(item);
                }
			}            
            #endregion
        
            #region ' Querying properties ' 

        /// <summary>
        /// Repository this instance saves, updates and deletes through; Init chooses it.
        /// </summary>
        SubSonic.Repository.IRepository<PercentOffOrderTotalAward> _repo;
        /// <summary>
        /// Schema shared by all instances of this type. The property setters look up columns in it,
        /// so it must be filled before any setter runs.
        /// </summary>
        static ITable tbl;
        /// <summary>
        /// True from Init until the entity is added, saved or read from a reader; Save uses it to
        /// choose insert over update.
        /// </summary>
        bool _isNew;
        bool _isLoaded;
        public void SetIsLoaded(bool isLoaded){
            this._isLoaded = isLoaded;
        }

          public bool IsNew() {
            return _isNew;
        }
        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }
        public bool IsLoaded()
        {
            return this._isLoaded;
        }

        /// <summary>
        /// Columns changed through the property setters, each held once by name; Update skips the
        /// repository call while this is empty.
        /// </summary>
        System.Collections.Generic.List<SubSonic.Schema.IColumn> _dirtyColumns;

        public bool IsDirty()
        {
            return _dirtyColumns.Count > 0;
        }

        public System.Collections.Generic.List<SubSonic.Schema.IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }

        ZenvaLixDB _db;

        /// <summary>
        /// An empty or null connection string takes the shared database instance; otherwise the arguments build one.
        /// </summary>
        public PercentOffOrderTotalAward(string connectionString, string providerName) 
        {
            if (string.IsNullOrEmpty(connectionString)) {
                _db = ZenvaLixDB.Instance;
            } else {
                _db = new ZenvaLixDB(connectionString, providerName);
            }
            Init();
        }

        void Init() {      
			// Test mode is on when the provider's connection string equals "test" in any letter
			// case, e.g. "TEST" or "Test".
			TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);

            // Must be created before any property setter runs, because each setter appends to it.
            _dirtyColumns = new System.Collections.Generic.List<SubSonic.Schema.IColumn>();
			if(TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonic.Repository.SubSonicRepository<PercentOffOrderTotalAward>(_db);
            }
            // Only the first instance to reach here fills the schema, so its repository, test or
            // live, supplies the columns every later instance uses.
            if(tbl == null){
                tbl = _repo.GetTable(); 
            }
		    // Every freshly constructed instance starts as new, so its first Save inserts.
		    _isNew = true;
        }

		public PercentOffOrderTotalAward() 
		{
            _db = ZenvaLixDB.Instance;
			Init();    
		}

        public System.Collections.Generic.IList<IColumn> Columns
        {
            get
            {
                // The same shared column list for every instance.
                return tbl.Columns;
            }
        }

        #endregion

        #region ' Foreign Keys '

        public IQueryable<Award> Awards { 
            get {
               var repo = Award.GetRepo();
               // Returns an unexecuted query over Award rows whose AwardId equals this entity's
               // key field, read when the query runs.
               return repo.GetAll().Where(items => items.AwardId == _PercentOffOrderTotalAwardId);
            } 
        }

        #endregion

        #region ' Querying constructors '
		
        /// <summary>
        /// Chains to the parameterless constructor, so the shared database and Init are ready
        /// before the repository fills this instance from the expression and the boolean result
        /// becomes the loaded flag.
        /// </summary>
        public PercentOffOrderTotalAward(System.Linq.Expressions.Expression<Func<PercentOffOrderTotalAward,bool>> expression):this(){
            _isLoaded =  _repo.Load<PercentOffOrderTotalAward>(this, expression);
        }

        internal static SubSonic.Repository.IRepository<PercentOffOrderTotalAward> GetRepo(string connectionString, string providerName) {

            // Called first on every static path that needs a repository, including queries,
            // paging, existence checks and deletes.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            // A null or empty connection string creates a new default database object rather than
            // using the shared instance the constructors take. Test mode here follows the database
            // object's own flag, not the connection-string check that Init performs.
            if (string.IsNullOrEmpty(connectionString)) {
                db = new ZenvaLixDB();
            } else {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            SubSonic.Repository.IRepository<PercentOffOrderTotalAward> _repo;
            if(db.TestMode){
                SetTestRepo();
                _repo = _testRepo;
            }else{
                _repo = new SubSonic.Repository.SubSonicRepository<PercentOffOrderTotalAward>(db);
            }
            return _repo;
        }
        internal static SubSonic.Repository.IRepository<PercentOffOrderTotalAward> GetRepo(){
            // Empty strings send the call down the default-database branch.
            return GetRepo("","");
        }       
        public static PercentOffOrderTotalAward SingleOrDefault(System.Linq.Expressions.Expression<Func<PercentOffOrderTotalAward, bool>> expression) {
            var repo = GetRepo();
            var results = repo.Find(expression);
            PercentOffOrderTotalAward single = null;
            // Takes the first match and marks it loaded; returns null when nothing matches.
            if(results.Count() > 0){
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
        
        public static PercentOffOrderTotalAward SingleOrDefault(System.Linq.Expressions.Expression<Func<PercentOffOrderTotalAward, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            PercentOffOrderTotalAward single = null;
            if(results.Count() > 0){
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
		        
        public static bool Exists(System.Linq.Expressions.Expression<Func<PercentOffOrderTotalAward, bool>> expression, string connectionString, string providerName){
            // Any returns false when no row satisfies the expression.
            return PercentOffOrderTotalAward.All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(System.Linq.Expressions.Expression<Func<PercentOffOrderTotalAward, bool>> expression){
            return PercentOffOrderTotalAward.All().Any(expression);
        }

        public static System.Collections.Generic.IList<PercentOffOrderTotalAward> Find(System.Linq.Expressions.Expression<Func<PercentOffOrderTotalAward,bool>> expression) {
            var repo = GetRepo();
            // Runs the query at once and returns a list, empty when nothing matches.
            return repo.Find(expression).ToList();
        }
    
        public static System.Collections.Generic.IList<PercentOffOrderTotalAward> Find(System.Linq.Expressions.Expression<Func<PercentOffOrderTotalAward,bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }

        public static IQueryable<PercentOffOrderTotalAward> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<PercentOffOrderTotalAward> All(){
            return GetRepo().GetAll();
        }

        public static PagedList<PercentOffOrderTotalAward> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<PercentOffOrderTotalAward> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }        
        
        public static PagedList<PercentOffOrderTotalAward> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<PercentOffOrderTotalAward> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
                #endregion
        #region ' Standard IActiveRecord methods '
                public string KeyName() { return "PercentOffOrderTotalAwardId"; }
        /// <summary>
        /// Returns the integer key boxed, so Equals compares the keys by value.
        /// </summary>
        public object KeyValue() { return this.PercentOffOrderTotalAwardId; }
        public void SetKeyValue(object value) {
            // Null or DBNull leaves the key unchanged. Any other value is converted to int, e.g. a
            // returned 42 of another numeric type becomes 42, and is set through the property that
            // KeyName names, so its setter also marks the key column dirty.
            if (value != null && value != DBNull.Value) {
                var val = value.ChangeTypeTo<int>();
                GetType().GetProperty(KeyName()).SetValue(this, val, null);
            }
        }
                
        public override string ToString() {
			// Formats the percentage with the current culture, e.g. 12.50 gives "12.50".
			return PercentOff.ToString();
		}
		
        public override bool Equals(object obj) {
			// Objects of exactly this type are equal when their keys match, e.g. two instances
			// with key 7 even if their PercentOff values differ; anything else falls back to
			// reference equality.
			if (obj != null && obj.GetType() == typeof(PercentOffOrderTotalAward)) {
				PercentOffOrderTotalAward compareObj = (PercentOffOrderTotalAward)obj;
				return compareObj.KeyValue().Equals(this.KeyValue());
			}
			return base.Equals(obj);
        }

		public string DescriptorValue() {
          return PercentOff.ToString();
        }		
        public string DescriptorColumn() {
			return "PercentOff";
        }

				
        public static string GetKeyColumn() {
            return "PercentOffOrderTotalAwardId";
        }
        public static string GetDescriptorColumn() {
            return "PercentOff";
        }
        #endregion
                #region ' Public properties '
	    
        int _PercentOffOrderTotalAwardId;
        public int PercentOffOrderTotalAwardId
        {
            get
            {
                return _PercentOffOrderTotalAwardId;
            }
            set
            {
                _PercentOffOrderTotalAwardId = value;
                // Finds the column by name in the shared schema. A name absent from the schema is
                // not tracked, and setting the same property again adds nothing new.
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "PercentOffOrderTotalAwardId"); 
                if(col != null){
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)){
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	    
        decimal _PercentOff;
        public decimal PercentOff
        {
            get
            {
                return _PercentOff;
            }
            set
            {
                _PercentOff = value;
                // Same tracking as the key: one dirty entry per column, however many times the
                // value is set.
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "PercentOff"); 
                if(col != null){
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)){
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
	    
		#endregion
            #region ' Update/Insert/Delete/Load '
           	public DbCommand GetUpdateCommand(){
				// In test mode an empty command from the data provider is returned instead of
				// generated SQL.
				if(TestMode){
					return _db.DataProvider.CreateCommand();
				}
				return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
			}

            public DbCommand GetInsertCommand()
            {
				if(TestMode){
					return _db.DataProvider.CreateCommand();
				}
                return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
            }

            public DbCommand GetDeleteCommand()
            {
				if(TestMode){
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
                // Nothing is sent while no setter has run on this instance.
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
                // The repository's return value becomes the key through SetKeyValue, which also
                // marks the key column dirty.
                SetKeyValue(_repo.Add(this, provider));
                _isNew = false;
            }

            public void Save()
            {                
                Save(_db.DataProvider);
            }
            public void Save(IDataProvider provider)
            {
                // New objects are inserted and all others updated. Either way the object counts as
                // existing afterwards, so a second Save updates.
                if (_isNew)
                {
                    Add(provider);
                }
                else
                {
                    Update(provider);
                }
                _isNew = false;
            }

            public void Delete(IDataProvider provider)
            {
                // Deletes by this object's key through the repository that Init chose.
                _repo.Delete(this.KeyValue());
            }
            public void Delete()
            {
                Delete(_db.DataProvider);
            }

            public static void Delete(System.Linq.Expressions.Expression<Func<PercentOffOrderTotalAward, bool>> expression )
            {
                SubSonic.Repository.IRepository<PercentOffOrderTotalAward> repo = GetRepo();
                // Removes every row matching the expression through a fresh default repository.
                repo.DeleteMany(expression);
            }

    
            public void Load(IDataReader rdr, bool closeReader) {
                // Reads at most one row. With no row the object is marked not loaded and its new
                // flag is left as it was. A mapping failure clears the loaded flag and rethrows.
                if (rdr.Read())
                {
                    try
                    {
                        rdr.Load(this);
                        _isNew = false;
                        _isLoaded = true;
                    }
                    catch
                    {
                        _isLoaded = false;
                        throw;
                    }
                }
                else
                {
                    _isLoaded = false;
                }
				
				// The reader is disposed here only when the caller asks for it.
				if(closeReader)
                rdr.Dispose();
            }
            public void Load(IDataReader rdr) {
                // Always asks for the reader to be disposed after loading.
                Load(rdr, true);
            }                        

        #endregion
    }
}
