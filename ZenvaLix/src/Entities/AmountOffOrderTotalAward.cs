/*
 * Gives rows of the zenvaLix_AmountOffOrderTotalAward table an active-record form with an integer
 * key and a decimal AmountOff. Construction chooses a ZenvaLixDB, and Init then binds the instance
 * to the shared test repository when the connection string is "test", or to a SubSonicRepository
 * otherwise. Setters add touched columns to a per-instance list that Update checks before writing,
 * and Save uses the IsNew flag to pick insert or update. Static helpers query through a new
 * repository from GetRepo, which authenticates the license before building it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Repository;
using SubSonic.Linq.Structure;
using SubSonic.Extensions;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities
{
	[SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_AmountOffOrderTotalAward")]
	public class AmountOffOrderTotalAward : IActiveRecord
    {
		#region Variables
        private static IList<AmountOffOrderTotalAward> TestItems;
        /// <summary>
        /// One test repository per class, shared across instances and static helpers, so items
        /// placed through Setup stay visible until ResetTestRepo runs.
        /// </summary>
        private static TestRepository<AmountOffOrderTotalAward> _testRepo;
        public bool TestMode = false;
        private IRepository<AmountOffOrderTotalAward> _repo;
        /// <summary>
        /// Filled once by whichever instance runs Init first; setters and Columns depend on it.
        /// </summary>
        private static ITable tbl;
        private bool _isNew;
        public void SetIsLoaded(bool isLoaded){
            this._isLoaded = isLoaded;
        }
        private bool _isLoaded;
        /// <summary>
        /// Holds each assigned column once, since setters check for a column of the same name
        /// before adding.
        /// </summary>
        private List<IColumn> _dirtyColumns;
        private ZenvaLixDB _db;
        #endregion

		#region ctors
        /// <summary>
        /// Keeps an existing test repository, so its items survive repeated calls.
        /// </summary>
        private static void SetTestRepo() {
            _testRepo = _testRepo ?? new TestRepository<AmountOffOrderTotalAward>(new ZenvaLixDB());
        }
        /// <summary>
        /// Replaces the shared test repository with an empty one.
        /// </summary>
        public static void ResetTestRepo() {
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<AmountOffOrderTotalAward> testlist) {
            SetTestRepo();
            _testRepo._items = testlist;
        }
        public static void Setup(AmountOffOrderTotalAward item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        /// <summary>
        /// Appends testItems blank records, each with key 0 and AmountOff 0; zero or a negative
        /// count appends none.
        /// </summary>
        public static void Setup(int testItems) {
            SetTestRepo();
            for (int i = 0; i < testItems; i++) {
                AmountOffOrderTotalAward item = new AmountOffOrderTotalAward();
                _testRepo._items.Add(item);
            }
        }
        /// <summary>
        /// Determines if the underlying record is new or not
        /// </summary>
        public bool IsNew() {
            return _isNew;
        }
        /// <summary>
        /// Sets the isNew flag
        /// </summary>
        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }
        
        public bool IsLoaded() {
            return _isLoaded;
        }

        /// <summary>
        /// Any setter call counts, including one that stores an unchanged value.
        /// </summary>
        public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }

		/// <summary>
		/// Uses the given connection string and provider; a null or empty connection string falls back to the shared ZenvaLixDB.Instance.
		/// </summary>
		public AmountOffOrderTotalAward(string connectionString, string providerName)
		{
			_db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			// Init reads _db's connection string, so _db has to be set first.
			Init();
		}
		
		/// <summary>
		/// For example, a connection string of "Test" turns on test mode and shares _testRepo,
		/// while a real connection string gets its own SubSonicRepository. The dirty list exists
		/// before any property can be assigned, and the record begins as new.
		/// </summary>
		void Init() {
			TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
			_dirtyColumns = new List<IColumn>();
            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
			    _repo = new SubSonicRepository<AmountOffOrderTotalAward>(_db);
            }
			
			// The static schema comes from the first instance only; instances built later for
			// another database reuse it.
			if(tbl == null){
				tbl = _repo.GetTable();
			}
			
			//make sure it knows it's new
			_isNew = true;
		}

		public AmountOffOrderTotalAward()
		{
			_db = ZenvaLixDB.Instance;
			Init();
		}
		
		public IList<IColumn> Columns {
			get { return tbl.Columns; }
		}
	    
		/// <summary>
		/// The default constructor supplies _repo, which then loads this object from the expression
		/// and reports success through IsLoaded.
		/// </summary>
		public AmountOffOrderTotalAward(Expression<Func<AmountOffOrderTotalAward, bool>> expression) : this()
		{
			_isLoaded = _repo.Load(this, expression);
		}
        /// <summary>
        /// Every static helper reaches the license check here before any query is made. A null or
        /// empty connection string creates a new default ZenvaLixDB, not the shared Instance, and
        /// in test mode the shared test repository is returned.
        /// </summary>
        internal static IRepository<AmountOffOrderTotalAward> GetRepo(string connectionString, string providerName){
            LicensingService.AuthenticateLicense();
            ZenvaLixDB db; 
			if (string.IsNullOrEmpty(connectionString)) {
                db = new ZenvaLixDB();
             } else {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<AmountOffOrderTotalAward> _repo;
            if (db.TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<AmountOffOrderTotalAward>(db);
            }
            return _repo;
        }
        internal static IRepository<AmountOffOrderTotalAward> GetRepo(){
            return GetRepo("","");
        }
        /// <summary>
        /// Null when nothing matches; otherwise the first match, marked loaded, with its IsNew flag
        /// left as it is.
        /// </summary>
        public static AmountOffOrderTotalAward SingleOrDefault(Expression<Func<AmountOffOrderTotalAward, bool>> expression)
        {
            var repo = GetRepo();
			var results = repo.Find(expression);
            AmountOffOrderTotalAward single = null;
            if(results.Count() > 0) {
				single = results.ToList()[0];
				single.SetIsLoaded(true);
            }
            return single;
        }
        public static AmountOffOrderTotalAward SingleOrDefault(Expression<Func<AmountOffOrderTotalAward, bool>> expression, string connectionString, string providerName)
        {
            var repo = GetRepo(connectionString, providerName);
			var results = repo.Find(expression);
            AmountOffOrderTotalAward single = null;
            if(results.Count()>0) {
				single  = results.ToList()[0];
				single.SetIsLoaded(true);
            }
            return single;
        }
        /// <summary>
        /// Applies the expression through Any over the query that All returns.
        /// </summary>
        public static bool Exists(Expression<Func<AmountOffOrderTotalAward, bool>> expression, string connectionString, string providerName)
		{
			return All(connectionString, providerName).Any(expression);
		}
        public static bool Exists(Expression<Func<AmountOffOrderTotalAward, bool>> expression)
		{
			return All().Any(expression);
		}
        public static IList<AmountOffOrderTotalAward> Find(Expression<Func<AmountOffOrderTotalAward, bool>> expression){
            var repo = GetRepo();
			return repo.Find(expression).ToList();
        }
        public static IList<AmountOffOrderTotalAward> Find(Expression<Func<AmountOffOrderTotalAward, bool>> expression, string connectionString, string providerName){
            var repo = GetRepo(connectionString, providerName);
			return repo.Find(expression).ToList();
        }
        public static IQueryable<AmountOffOrderTotalAward> All(string connectionString, string providerName)
		{
			return GetRepo(connectionString, providerName).GetAll();
		}
		public static IQueryable<AmountOffOrderTotalAward> All()
		{
			return GetRepo().GetAll();
		}
		/// <summary>
		/// Sorting and paging values go to the repository unvalidated.
		/// </summary>
		public static PagedList<AmountOffOrderTotalAward> GetPaged(string sortBy, int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(sortBy,pageIndex,pageSize);
		}

		public static PagedList<AmountOffOrderTotalAward> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy,pageIndex,pageSize);
		}
		
		public static PagedList<AmountOffOrderTotalAward> GetPaged(int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(pageIndex,pageSize);
		}
		public static PagedList<AmountOffOrderTotalAward> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex,pageSize);
		}
	    #endregion
	    
	    #region Props
	    
        public string KeyName() {
            return "AmountOffOrderTotalAwardId";
        }
        public object KeyValue(){
            return this.AmountOffOrderTotalAwardId;
        }
        /// <summary>
        /// A null or DBNull value leaves the key unchanged. Any other value is converted with
        /// ChangeTypeTo&lt;int&gt; and written through the property that KeyName names, so "7"
        /// becomes key 7 and the key column is marked dirty.
        /// </summary>
        public void SetKeyValue(object value){
            if (value != null && value != DBNull.Value) {
               this.GetType().GetProperty(this.KeyName()).SetValue(this, value.ChangeTypeTo<int>(), null);
            }
        }
        
        /// <summary>
        /// Returns a string representation of this object using the descriptor column
        /// </summary>
        public override string ToString()
        {
            // Uses decimal's culture-dependent formatting of AmountOff.
            return AmountOff.ToString();
        }

        /// <summary>
        /// Compares two records by their key value
        /// </summary>
        public override bool Equals(object obj)
        {
            // Compares keys only when obj is exactly this type, so two unsaved records with key 0
            // match. Subclasses and other types get reference equality.
            if (obj != null && obj.GetType() == typeof(AmountOffOrderTotalAward)) {
                var compare = (AmountOffOrderTotalAward)obj;
                return compare.KeyValue().Equals(this.KeyValue());
            }
            return base.Equals(obj);
        }
        public string DescriptorValue(){
            return this.AmountOff.ToString();
        }
        
        public string DescriptorColumn() {
             return "AmountOff";
        }
        public static string GetKeyColumn() {
            return "AmountOffOrderTotalAwardId";
        }
        public static string GetDescriptorColumn() {
             return "AmountOff";
        }
        #endregion

        #region Foreign Keys
        
		/// <summary>
		/// A new deferred query on every read, matching Award rows whose AwardId equals this
		/// record's key.
		/// </summary>
		public IQueryable<Award> Awards {
			get {
                var repo = Award.GetRepo();
                return repo.GetAll().Where(items => items.AwardId == _AmountOffOrderTotalAwardId);
			}
		}
        #endregion
        #region Update Methods
		int _AmountOffOrderTotalAwardId;
		public int AmountOffOrderTotalAwardId {
			get { return _AmountOffOrderTotalAwardId; }
			set {
				_AmountOffOrderTotalAwardId = value;
                // The column is found by name in the shared schema. A missing column marks
                // nothing, and a repeated assignment does not duplicate the entry.
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "AmountOffOrderTotalAwardId");
                if (col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
			}
		}

		decimal _AmountOff;
		public decimal AmountOff {
			get { return _AmountOff; }
			set {
				_AmountOff = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "AmountOff");
                if (col != null) {
                    if(!_dirtyColumns.Any(x => x.Name == col.Name)) {
                        _dirtyColumns.Add(col);
                    }
                }
			}
		}

        /// <summary>
        /// Returns an Update command that has parameterized input values from a AmountOffOrderTotalAward
        /// </summary>
	    public DbCommand GetUpdateCommand(){
            // Test mode yields an empty provider command instead of generated SQL.
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
		    return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
	    }
        /// <summary>
        /// Returns an Insert command that has parameterized input values from a AmountOffOrderTotalAward
        /// </summary>
	    public DbCommand GetInsertCommand(){
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
		    return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
	    }
        /// <summary>
        /// Returns a Delete command that has parameterized input values from a AmountOffOrderTotalAward
        /// </summary>
	    public DbCommand GetDeleteCommand(){
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
		    return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
	    }
 
        public void Update() {
            this.Update(_db.DataProvider);
        }
        public void Update(IDataProvider provider) {
            // The repository is not called when no property has been assigned.
            if (_dirtyColumns.Count>0) {
                _repo.Update(this, provider);
            }
        }

        public void Add() {
            this.Add(_db.DataProvider);
        }
        /// <summary>
        /// Whatever the repository returns is stored as the key, and the record stops being new.
        /// </summary>
        public void Add(IDataProvider provider) {
            //add the item to the DB and return the new ID back into the object
            this.SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }
        
        public void Save() {
            this.Save(_db.DataProvider);
        }
        /// <summary>
        /// IsNew is true from construction and false after Add or a successful Load, and it selects
        /// Add or Update here.
        /// </summary>
        public void Save(IDataProvider provider) {
            if (IsNew()) {
                this.Add(provider);
            } else {
                this.Update(provider);
            }
			//since we've saved, set IsNew back to false
			_isNew = false;
        }
        /// <summary>
        /// Deletes this AmountOffOrderTotalAward from the database
        /// </summary>
        public void Delete(IDataProvider provider) {
            _repo.Delete(this.KeyValue());
        }
        public void Delete() {
 		   this.Delete(_db.DataProvider);
 	    }
 	    /// <summary>
 	    /// Removes all rows matching the expression through a fresh, license-checked repository.
 	    /// </summary>
 	    public static void Delete(Expression<Func<AmountOffOrderTotalAward, bool>> expression) {
            var repo = GetRepo();
            repo.DeleteMany(expression);
 	    }
        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }
        /// <summary>
        /// At most one row is consumed. No row marks the record not loaded, and an error while
        /// mapping marks it not loaded and is rethrown. After a row is loaded, or none is found,
        /// the reader is disposed only when closeReader is true.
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
            } else {
                _isLoaded = false;
            }
            if (closeReader)
                rdr.Dispose();
        }
        #endregion
    }
}
