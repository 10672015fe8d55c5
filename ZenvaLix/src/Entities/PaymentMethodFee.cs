/*
 * Maps a table row holding a fee for a payment method, currency and price group to an object that
 * tracks its own persistence state and reads and writes itself through a repository. Each instance
 * picks either a shared in-memory test repository or a database-backed one when constructed, and
 * the first construction caches the table schema in a static field. Property setters record
 * changed columns in a dirty list that Update checks, while _isNew decides whether Save inserts or
 * updates. Static helpers build a fresh repository per call for queries, paging and bulk deletes,
 * and the relation properties query related tables by the stored foreign-key ids.
 */
namespace ZenvaLix.Entities
{
    using System;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	using System.Data.Common;
	using SubSonic;
	using SubSonic.Extensions;
	using SubSonic.Schema;
	using SubSonic.Repository;
	using SubSonic.DataProviders;

    public class PaymentMethodFee : IActiveRecord
    {
        // Test repository used when a connectionstring of "Test" is passed in
	    public bool TestMode;
	    
	    /// <summary>
	    /// Set once in Init to either the shared test repository or a SubSonic repository bound to
	    /// _db; every instance load, insert, update and delete goes through it.
	    /// </summary>
	    private IRepository<PaymentMethodFee> _repo;
	    /// <summary>
	    /// Static and filled only while null, so the schema read through the first instance's
	    /// repository serves every later instance, whatever connection string that instance was
	    /// given.
	    /// </summary>
	    private static SubSonic.Schema.ITable tbl;
		/// <summary>
		/// True after Init; cleared by Add, Save and a successful Load, and by the expression
		/// constructor when a row was found.
		/// </summary>
		private bool _isNew;
		private bool _isLoaded;
        /// <summary>
        /// Holds each changed column at most once; Update skips the repository call while this is
        /// empty.
        /// </summary>
        private List<IColumn> _dirtyColumns;        
        private ZenvaLixDB _db;
        
        private static IList<PaymentMethodFee> TestItems;
        /// <summary>
        /// Shared by all instances and static queries in test mode, so items added through Setup
        /// are what Find, All and instance operations see until ResetTestRepo replaces it.
        /// </summary>
        private static TestRepository<PaymentMethodFee> _testRepo;
        public void SetIsLoaded(bool isLoaded){
            _isLoaded = isLoaded;
        }

		/// <summary>
		/// Creates the shared test repository only when none exists, so repeated calls keep the
		/// items already added.
		/// </summary>
		static void SetTestRepo(){
			_testRepo = _testRepo ?? new TestRepository<PaymentMethodFee>(new ZenvaLixDB());
		}
		
		/// <summary>
		/// Drops the shared test repository and builds an empty one, discarding every item added
		/// through Setup.
		/// </summary>
		public static void ResetTestRepo(){
			_testRepo = null;
			SetTestRepo();
		}

		/// <summary>
		/// Stores the caller's list object itself as the item list, so later changes the caller
		/// makes to that list show up in the repository.
		/// </summary>
		public static void Setup(List<PaymentMethodFee> testlist){
			SetTestRepo();
			_testRepo._items = testlist;
		}
		
		public static void Setup(PaymentMethodFee item){
			SetTestRepo();
			_testRepo._items.Add(item);
		}
		/// <summary>
		/// Adds testItems default instances; zero or a negative count adds nothing. Each instance
		/// is built with the parameterless constructor, so it runs Init against the default
		/// database instance.
		/// </summary>
		public static void Setup(int testItems){
			SetTestRepo();
			for(int i = 0; i < testItems; i++){
				var itm = new PaymentMethodFee();			
				_testRepo._items.Add(itm);
			}
		}
	
		public bool IsNew(){
			return _isNew;
		}
		public void SetIsNew(bool isNew){
			_isNew = isNew;
		}
		public bool IsLoaded(){
			return _isLoaded;
		}
	    
		public bool IsDirty(){
			return _dirtyColumns.Count > 0;
		}

        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }

        /// <summary>
        /// A null or empty connection string falls back to the shared ZenvaLixDB.Instance;
        /// otherwise a new database object is built for this instance alone.
        /// </summary>
        public PaymentMethodFee(string connectionString, string providerName) {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        /// <summary>
        /// Must run from every constructor: it chooses the repository, creates the dirty list the
        /// setters write to, and loads tbl the first time.
        /// </summary>
        private void Init() {
            // Only the exact text test in any letter case turns on test mode; for example TEST
            // does, test1 does not.
            TestMode   	  = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();

           if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else
                _repo = new SubSonicRepository<PaymentMethodFee>(_db);

            if (tbl == null)
                tbl = _repo.GetTable();

            // A freshly built object counts as unsaved, so Save would insert it.
            _isNew = true;
        }

        public PaymentMethodFee() {
            _db = ZenvaLixDB.Instance;
            Init();
		}
		
       public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }
		/// <summary>
		/// Loads the first row matching expression into this object through _repo; if none matches,
		/// the object stays new, so a later Save inserts it.
		/// </summary>
		public PaymentMethodFee(Expression<Func<PaymentMethodFee, bool>> expression) : this() {
		    _isLoaded = _repo.Load<PaymentMethodFee>(this, expression);
		    _isNew = _isLoaded == false;
        }

        /// <summary>
        /// Builds a new database object and repository on every call and calls the licensing check
        /// first each time. An empty connection string gives a new default ZenvaLixDB here, not the
        /// shared Instance, and test mode comes from that object's TestMode rather than the string
        /// comparison in Init.
        /// </summary>
        internal static IRepository<PaymentMethodFee> GetRepo(string connectionString, string providerName) {
            ZenvaLixDB _db;
            
            Licensing.LicensingService.AuthenticateLicense();
            
			if (String.IsNullOrEmpty(connectionString))
				_db = new ZenvaLixDB();
			else 
				_db = new ZenvaLixDB(connectionString, providerName);
			IRepository<PaymentMethodFee> repo;
            if (_db.TestMode) {
                SetTestRepo();
                repo = _testRepo;
            } else
                repo = new SubSonicRepository<PaymentMethodFee>(_db);

            return repo;
        }

        internal static IRepository<PaymentMethodFee> GetRepo() {
            return GetRepo("", "");
        }

		/// <summary>
		/// Returns the first match when several match, or null when none do, and marks the returned
		/// object as loaded.
		/// </summary>
		public static PaymentMethodFee SingleOrDefault(Expression<Func<PaymentMethodFee, bool>> expression) {
            IRepository<PaymentMethodFee> repo = GetRepo();
			var results = repo.Find(expression);
			PaymentMethodFee single = null;
			if(results.Count() > 0){
				single = results.ToList()[0];
                single.SetIsLoaded(true);
			}
			return single;
		}
		public static PaymentMethodFee SingleOrDefault(Expression<Func<PaymentMethodFee, bool>> expression, string connectionString, string providerName) {
            IRepository<PaymentMethodFee> repo = GetRepo(connectionString, providerName);
			var results = repo.Find(expression);
			PaymentMethodFee single = null;
			if(results.Count() > 0){
				single = results.ToList()[0];
                single.SetIsLoaded(true);
			}
			return single;
		}

		/// <summary>
		/// Goes through All, so a fresh repository is built, and returns true when at least one
		/// item matches.
		/// </summary>
		public static bool Exists(Expression<Func<PaymentMethodFee, bool>> expression, string connectionString, string providerName) {
			return All(connectionString, providerName).Any(expression);
		}

		public static bool Exists(Expression<Func<PaymentMethodFee, bool>> expression) {
			return All().Any(expression);
		}
		public static IList<PaymentMethodFee> Find(Expression<Func<PaymentMethodFee, bool>> expression) {
			IRepository<PaymentMethodFee> repo = GetRepo();
			return repo.Find(expression).ToList();
		}
		public static IList<PaymentMethodFee> Find(Expression<Func<PaymentMethodFee, bool>> expression, string connectionString, string providerName) {
			IRepository<PaymentMethodFee> repo = GetRepo(connectionString, providerName);
			return repo.Find(expression).ToList();
		}
		
		public static IQueryable<PaymentMethodFee> All(string connectionString, string providerName) {
			return GetRepo(connectionString, providerName).GetAll();
		}

		public static IQueryable<PaymentMethodFee> All() {
			return GetRepo().GetAll();
		}

		/// <summary>
		/// sortBy names the ordering column; pageIndex and pageSize pass unchanged to the
		/// repository, whose paging convention applies.
		/// </summary>
		public static PagedList<PaymentMethodFee> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
			return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}

		public static PagedList<PaymentMethodFee> GetPaged(string sortBy, int pageIndex, int pageSize) {
			return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
		}

		public static PagedList<PaymentMethodFee> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
			return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}

		public static PagedList<PaymentMethodFee> GetPaged(int pageIndex, int pageSize) {
			return GetRepo().GetPaged(pageIndex, pageSize);
		}
		 
		/// <summary>
		/// Must agree with GetKeyColumn and with the property that KeyValue and SetKeyValue read
		/// and write.
		/// </summary>
		public string KeyName() {
			return "PaymentMethodFeeId";
		}

		public object KeyValue() {
			return PaymentMethodFeeId;
		}

		/// <summary>
		/// Null and DBNull leave the key unchanged; any other value is converted to int, for
		/// example a long 42 becomes 42.
		/// </summary>
		public void SetKeyValue(object value) {
			if (value != null && value != DBNull.Value)
				PaymentMethodFeeId = value.ChangeTypeTo<int>();
		}
				
		/// <summary>Returns a string that represents the current object.</summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString() {
			// Uses the payment method id, not the fee's own key, so two fees for the same method
			// print alike.
			return PaymentMethodId.ToString();
		}

		/// <summary>
		/// Two instances of exactly this type are equal when their keys match, so two unsaved
		/// objects both keyed 0 compare equal; subclasses and other types fall back to reference
		/// equality.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj != null && obj.GetType() == typeof(PaymentMethodFee)) {
                var compare = (PaymentMethodFee)obj;
                return object.Equals(compare.KeyValue(), KeyValue());
            }
            return base.Equals(obj);
		}

        public string DescriptorValue() {
            return PaymentMethodId.ToString();
        }

		public string DescriptorColumn() {
			return "PaymentMethodId";
		}

		public static string GetKeyColumn() {
            return "PaymentMethodFeeId";
        }
        public static string GetDescriptorColumn() {
            return "PaymentMethodId";
        }
        /// <summary>
        /// Builds a new query on every read, filtering by the current CurrencyId when the query is
        /// enumerated.
        /// </summary>
        public IQueryable<Currency> Currencies {
            get{
                IRepository<Currency> repo = ZenvaLix.Entities.Currency.GetRepo();
                return repo.GetAll().Where(items=>items.CurrencyId == _CurrencyId);
            }
        }
		public IQueryable<PaymentMethod> PaymentMethods {
            get{
                IRepository<PaymentMethod> repo = ZenvaLix.Entities.PaymentMethod.GetRepo();
                return repo.GetAll().Where(items=>items.PaymentMethodId == _PaymentMethodId);
            }
        }
		public IQueryable<PriceGroup> PriceGroups {
            get{
                IRepository<PriceGroup> repo = ZenvaLix.Entities.PriceGroup.GetRepo();
                return repo.GetAll().Where(items=>items.PriceGroupId == _PriceGroupId);
            }
        }
        private int _PaymentMethodFeeId;
		private int _PaymentMethodId;
		private int _CurrencyId;
		private int _PriceGroupId;
		private decimal _Fee;
		private Currency _currency;

        public int PaymentMethodFeeId {
            get {
                return _PaymentMethodFeeId;
            }
            // Each setter stores the value, then adds the matching schema column to the dirty list
            // once, even when the new value equals the old; a column name absent from tbl marks
            // nothing.
            set {
                _PaymentMethodFeeId = value;
 	            var col = tbl.Columns.SingleOrDefault(x=>x.Name == "PaymentMethodFeeId");
                if(col != null) {
                    if(!_dirtyColumns.Any(x=>x.Name == col.Name)){
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        
        
        public int PaymentMethodId {
            get {
                return _PaymentMethodId;
            }
            set {
                _PaymentMethodId = value;
 	            var col = tbl.Columns.SingleOrDefault(x=>x.Name == "PaymentMethodId");
                if(col != null) {
                    if(!_dirtyColumns.Any(x=>x.Name == col.Name)){
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        
        
        public int CurrencyId {
            get {
                return _CurrencyId;
            }
            set {
                _CurrencyId = value;
 	            var col = tbl.Columns.SingleOrDefault(x=>x.Name == "CurrencyId");
                if(col != null) {
                    if(!_dirtyColumns.Any(x=>x.Name == col.Name)){
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        
        
        public int PriceGroupId {
            get {
                return _PriceGroupId;
            }
            set {
                _PriceGroupId = value;
 	            var col = tbl.Columns.SingleOrDefault(x=>x.Name == "PriceGroupId");
                if(col != null) {
                    if(!_dirtyColumns.Any(x=>x.Name == col.Name)){
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        
        
        public decimal Fee {
            get {
                return _Fee;
            }
            set {
                _Fee = value;
 	            var col = tbl.Columns.SingleOrDefault(x=>x.Name == "Fee");
                if(col != null) {
                    if(!_dirtyColumns.Any(x=>x.Name == col.Name)){
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        
        
       /// <summary>
       /// In test mode returns an empty provider command instead of building SQL from the object.
       /// </summary>
       public DbCommand GetUpdateCommand() {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetInsertCommand() {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetDeleteCommand() {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public void Update() {
            Update(_db.DataProvider);
        }

        /// <summary>
        /// Writes nothing when no setter has run since construction.
        /// </summary>
        public void Update(IDataProvider provider){
            if (_dirtyColumns.Count > 0) {
                _repo.Update(this, provider);
            }
        }
        public void Add() {
            Add(_db.DataProvider);
        }

        /// <summary>
        /// The repository's return value is taken as the new key; for example, if it returns 17,
        /// PaymentMethodFeeId becomes 17 and the object no longer counts as new.
        /// </summary>
        public void Add(IDataProvider provider){
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }

        public void Save() {
            Save(_db.DataProvider);
        }

        /// <summary>
        /// Chooses insert or update by _isNew alone, then leaves the object marked as saved either
        /// way.
        /// </summary>
        public void Save(IDataProvider provider){
            if (_isNew) {
                Add(provider);
            } else
                Update(provider);
            _isNew = false;
        }

        /// <summary>
        /// Deletes through _repo by the current key value.
        /// </summary>
        public void Delete(IDataProvider provider){
            _repo.Delete(KeyValue());
        }

        public void Delete(){
            this.Delete(_db.DataProvider);
        }
        /// <summary>
        /// Deletes every row matching expression through a fresh repository; objects already in
        /// memory keep their values and state.
        /// </summary>
        public static void Delete(Expression<Func<PaymentMethodFee, bool>> expression){
            var repo = GetRepo();
            repo.DeleteMany(expression);
        }

        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }

        /// <summary>
        /// Reads at most one row: on a row, copies its columns into this object and marks it saved
        /// and loaded; with no row, only clears _isLoaded. A copy failure clears _isLoaded and
        /// rethrows, which skips the reader disposal below.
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
			
            // Disposes the reader only when asked, so a caller that keeps reading further rows
            // must pass false.
            if(closeReader)
                rdr.Dispose();
        }
    
        /// <summary>
        /// Single throws unless exactly one currency has the stored id, so a missing or duplicated
        /// currency row fails on first read; after that the cached object is returned.
        /// </summary>
        public Currency Currency {
            get {
                if (_currency == null) {
					_currency = Currencies.Single();
				}
				return _currency;
            }
            set{
                // Copies only the id, which marks CurrencyId dirty; a null value throws when its
                // id is read.
                CurrencyId = value.CurrencyId;
            }
        }
    }
}
