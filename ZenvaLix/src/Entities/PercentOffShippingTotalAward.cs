/*
 * Maps rows of the zenvaLix_PercentOffShippingTotalAward table, each with an integer key and a
 * decimal PercentOff, to self-persisting active-record objects built on SubSonic repositories. A
 * constructor picks the database, and Init picks either a static in-memory test repository shared
 * by the type or a live SubSonicRepository. Init also stores the table schema in a static field
 * the first time it runs. Setters add changed columns to a per-instance list that gates Update,
 * and Save inserts or updates by the new-record flag. Static helpers obtain a fresh repository on
 * each call from GetRepo, which calls the licensing service first.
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
        /// Table: PercentOffShippingTotalAward
        /// Primary Key: PercentOffShippingTotalAwardId
        /// </summary>

        [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_PercentOffShippingTotalAward")]
        public class PercentOffShippingTotalAward: IActiveRecord
        {
            #region Built-in testing
            static System.Collections.Generic.IList<PercentOffShippingTotalAward> TestItems;
             /// <summary>
             /// Every instance and static helper of this type uses this one repository while in
             /// test mode, so items placed by Setup are the data those calls see.
             /// </summary>
             static SubSonic.Repository.TestRepository<PercentOffShippingTotalAward> _testRepo;
             public bool TestMode = false;
            
            /// <summary>
            /// Creates the test repository only when none exists yet, keeping earlier items on
            /// repeat calls.
            /// </summary>
            static void SetTestRepo(){
                _testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<PercentOffShippingTotalAward>(new ZenvaLixDB());
            }
            /// <summary>
            /// Throws away the existing test repository with its items and starts an empty one.
            /// </summary>
            public static void ResetTestRepo(){
                _testRepo = null;
                SetTestRepo();
            }            
            public static void Setup(System.Collections.Generic.List<PercentOffShippingTotalAward> testlist){
                SetTestRepo();
                // Assigns the caller's list as the items instead of appending to the ones already
                // there.
                _testRepo._items = testlist;
            }
            public static void Setup(PercentOffShippingTotalAward item)
			{
                SetTestRepo();
				_testRepo._items.Add(item);
			}
			public static void Setup(int testItems)
			{
                SetTestRepo();
                // Adds the requested number of default entities; a count of zero or below adds
                // nothing. Each entity runs Init against the shared database instance.
                for (int i = 0; i < testItems; i++)
                {
                    var item = new PercentOffShippingTotalAward();
					_testRepo._items.Add(item);
                }
			}            
            #endregion
        
            #region ' Querying properties ' 

        /// <summary>
        /// Repository used by this instance's save, update and delete calls; Init assigns it.
        /// </summary>
        SubSonic.Repository.IRepository<PercentOffShippingTotalAward> _repo;
        /// <summary>
        /// Column schema shared across all instances. The setters search it, so it has to be filled
        /// before any property is assigned.
        /// </summary>
        static ITable tbl;
        /// <summary>
        /// Set by Init and cleared by Add, Save, Load or SingleOrDefault; Save uses it to choose
        /// insert over update.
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
        /// Columns changed through the setters, held once each by name; Update makes no repository
        /// call while it is empty.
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

        public PercentOffShippingTotalAward(string connectionString, string providerName) 
        {
            // A null or empty connection string takes the shared database instance; any other
            // string builds a dedicated one with the given provider name.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init() {      
			// Test mode applies when the provider's connection string equals "test" ignoring case,
			// e.g. "Test".
			TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);

            // Has to exist before any setter runs, since every setter appends to it.
            _dirtyColumns = new System.Collections.Generic.List<SubSonic.Schema.IColumn>();
			if(TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonic.Repository.SubSonicRepository<PercentOffShippingTotalAward>(_db);
            }
            // Filled only by the first instance to get here, whose repository, test or live, fixes
            // the columns for all later instances.
            if(tbl == null){
                tbl = _repo.GetTable(); 
            }
		    // New instances start as unsaved, so their first Save inserts.
		    _isNew = true;
        }

		public PercentOffShippingTotalAward() 
		{
            _db = ZenvaLixDB.Instance;
			Init();    
		}

        public System.Collections.Generic.IList<IColumn> Columns
        {
            get
            {
                // Every instance returns the same shared column list.
                return tbl.Columns;
            }
        }

        #endregion

        #region ' Foreign Keys '

        public IQueryable<Award> Awards { 
            get {
               var repo = Award.GetRepo();
               // Yields an unexecuted query for Award rows whose AwardId equals this entity's key
               // field, which is read when the query runs.
               return repo.GetAll().Where(items => items.AwardId == _PercentOffShippingTotalAwardId);
            } 
        }

        #endregion

        #region ' Querying constructors '
		
        /// <summary>
        /// Runs the parameterless constructor first, so Init has set up the repository before it
        /// fills this instance from the expression; its boolean result becomes the loaded flag.
        /// </summary>
        public PercentOffShippingTotalAward(System.Linq.Expressions.Expression<Func<PercentOffShippingTotalAward,bool>> expression):this(){
            _isLoaded =  _repo.Load<PercentOffShippingTotalAward>(this, expression);
        }

        internal static SubSonic.Repository.IRepository<PercentOffShippingTotalAward> GetRepo(string connectionString, string providerName) {

            // Invoked before a repository is built for any static query, paging call, existence
            // check or delete.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            // A null or empty connection string creates a new default database object, not the
            // shared instance the constructors use, and test mode comes from that object's flag
            // rather than from Init's string check.
            if (string.IsNullOrEmpty(connectionString)) {
                db = new ZenvaLixDB();
            } else {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            SubSonic.Repository.IRepository<PercentOffShippingTotalAward> _repo;
            if(db.TestMode){
                SetTestRepo();
                _repo = _testRepo;
            }else{
                _repo = new SubSonic.Repository.SubSonicRepository<PercentOffShippingTotalAward>(db);
            }
            return _repo;
        }
        internal static SubSonic.Repository.IRepository<PercentOffShippingTotalAward> GetRepo(){
            // Empty strings select the default-database branch.
            return GetRepo("","");
        }       
        public static PercentOffShippingTotalAward SingleOrDefault(System.Linq.Expressions.Expression<Func<PercentOffShippingTotalAward, bool>> expression) {
            var repo = GetRepo();
            var results = repo.Find(expression);
            PercentOffShippingTotalAward single = null;
            // The first match is marked loaded and not new, so a later Save on it updates instead
            // of inserting; null comes back when nothing matches.
            if(results.Count() > 0){
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }
        
        public static PercentOffShippingTotalAward SingleOrDefault(System.Linq.Expressions.Expression<Func<PercentOffShippingTotalAward, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            PercentOffShippingTotalAward single = null;
            if(results.Count() > 0){
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }
		        
        public static bool Exists(System.Linq.Expressions.Expression<Func<PercentOffShippingTotalAward, bool>> expression, string connectionString, string providerName){
            // False when no row satisfies the expression.
            return PercentOffShippingTotalAward.All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(System.Linq.Expressions.Expression<Func<PercentOffShippingTotalAward, bool>> expression){
            return PercentOffShippingTotalAward.All().Any(expression);
        }

        public static System.Collections.Generic.IList<PercentOffShippingTotalAward> Find(System.Linq.Expressions.Expression<Func<PercentOffShippingTotalAward,bool>> expression) {
            // Runs the query immediately and returns a list, which is empty when nothing matches.
            var repo = GetRepo();
            return repo.Find(expression).ToList();
        }
    
        public static System.Collections.Generic.IList<PercentOffShippingTotalAward> Find(System.Linq.Expressions.Expression<Func<PercentOffShippingTotalAward,bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }

        public static IQueryable<PercentOffShippingTotalAward> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<PercentOffShippingTotalAward> All(){
            return GetRepo().GetAll();
        }

        public static PagedList<PercentOffShippingTotalAward> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<PercentOffShippingTotalAward> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }        
        
        public static PagedList<PercentOffShippingTotalAward> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<PercentOffShippingTotalAward> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
                #endregion
        #region ' Standard IActiveRecord methods '
                public string KeyName() { return "PercentOffShippingTotalAwardId"; }
        /// <summary>
        /// Boxes the integer key, so Equals compares keys by value.
        /// </summary>
        public object KeyValue() { return this.PercentOffShippingTotalAwardId; }
        public void SetKeyValue(object value) {
            // Null or DBNull leaves the key untouched. Other values are converted to int, e.g. 42
            // of another numeric type becomes 42, and assigned through the property named by
            // KeyName, so the key column is also marked dirty.
            if (value != null && value != DBNull.Value) {
                var val = value.ChangeTypeTo<int>();
                GetType().GetProperty(KeyName()).SetValue(this, val, null);
            }
        }
                
        public override string ToString() {
			// Uses the current culture, e.g. 5.25 prints as "5.25".
			return PercentOff.ToString();
		}
		
        public override bool Equals(object obj) {
			// Objects of exactly this type compare by key, so two instances with key 3 are equal
			// even with different PercentOff values; anything else uses reference equality.
			if (obj != null && obj.GetType() == typeof(PercentOffShippingTotalAward)) {
				PercentOffShippingTotalAward compareObj = (PercentOffShippingTotalAward)obj;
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
            return "PercentOffShippingTotalAwardId";
        }
        public static string GetDescriptorColumn() {
            return "PercentOff";
        }
        #endregion
                #region ' Public properties '
	    
        int _PercentOffShippingTotalAwardId;
        public int PercentOffShippingTotalAwardId
        {
            get
            {
                return _PercentOffShippingTotalAwardId;
            }
            set
            {
                _PercentOffShippingTotalAwardId = value;
                // Searches the shared schema by column name. An unknown name is not tracked, and
                // assigning the same property twice leaves one dirty entry.
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "PercentOffShippingTotalAwardId"); 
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
                // Tracked like the key: a single dirty entry per column, however many assignments
                // occur.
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
				// Test mode returns an empty command from the data provider in place of generated
				// SQL.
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
                // No repository call happens when no setter has run on this instance.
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
                // Whatever the repository returns becomes the key through SetKeyValue, which also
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
                // Inserts when new, otherwise updates. The flag is cleared in both cases, so
                // repeated Saves update.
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
                // Removes the row by this object's key through the repository that Init assigned.
                _repo.Delete(this.KeyValue());
            }
            public void Delete()
            {
                Delete(_db.DataProvider);
            }

            public static void Delete(System.Linq.Expressions.Expression<Func<PercentOffShippingTotalAward, bool>> expression )
            {
                // Deletes every matching row through a fresh default repository.
                SubSonic.Repository.IRepository<PercentOffShippingTotalAward> repo = GetRepo();
                repo.DeleteMany(expression);
            }

    
            public void Load(IDataReader rdr, bool closeReader) {
                // Reads at most one row. With no row the loaded flag is cleared and the new flag
                // kept as it was. A mapping error clears the loaded flag and rethrows.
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
				
				// Disposes the reader here only when the caller requests it.
				if(closeReader)
                rdr.Dispose();
            }
            public void Load(IDataReader rdr) {
                // Always requests that the reader be disposed after loading.
                Load(rdr, true);
            }                        

        #endregion
    }
}
