/*
 * Maps rows of the zenvaLix_PaymentMethodDescription table to active-record objects. Static
 * methods build a repository on each call and use it to query, page or delete rows. Instances
 * built through the constructors choose a database and keep their own repository: the SubSonic
 * repository normally, or, when the provider's connection string is "test", a static in-memory
 * TestRepository filled by the Setup methods. Property setters record changed columns, which
 * Update and Save rely on. The column schema is read once into a static table shared by all
 * instances.
 */
using System;							
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using SubSonic.Schema;
using SubSonic.DataProviders;
using NHibernate.Mapping;
using Column = NHibernate.Mapping.Column;
using ZenvaLix.Infrastructure;
using SubSonic;
using System.Data;
using SubSonic.Extensions;
using SubSonic.Query;
using SubSonic.Repository;
using ZenvaLix.Licensing;
using System.Data.Common;

namespace ZenvaLix.Entities {
    /// <summary>
    /// Table: zenvaLix_PaymentMethodDescription
    /// Primary Key: PaymentMethodDescriptionId
    /// </summary>

    public class PaymentMethodDescription: IActiveRecord {
		/// <summary>
		/// Not read anywhere in this class; test rows live in the test repository's item list
		/// instead.
		/// </summary>
		private static IList<PaymentMethodDescription> TestItems;
		public bool TestMode = false;
		
		/// <summary>
		/// One in-memory repository shared by every test-mode instance and by GetRepo, so rows
		/// added through Setup are what test-mode queries see.
		/// </summary>
		private static TestRepository<PaymentMethodDescription> _testRepo;		
        private IRepository<PaymentMethodDescription> _repo;
        
        public void SetIsLoaded(bool isLoaded){
            _isLoaded = isLoaded;
        }
        
        private static void SetTestRepo(){
            // Creates the test repository only when none exists yet, so repeated calls keep the
            // same rows.
            _testRepo = _testRepo ?? new TestRepository<PaymentMethodDescription>(new ZenvaLixDB());
        }
        
        public static void ResetTestRepo(){
            // Clearing first forces SetTestRepo to build a fresh, empty repository.
            _testRepo = null;
            SetTestRepo();
        }
        
        public static void Setup(List<PaymentMethodDescription> testlist){
            SetTestRepo();
            // Stores the caller's list object itself, so later changes to that list show up in
            // test-mode queries.
            _testRepo._items = testlist;
        }
        
        public static void Setup(PaymentMethodDescription item){
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        
        public static void Setup(int testItems){
            SetTestRepo();
            // Adds blank rows, all with default values; for example, Setup(3) adds three items
            // whose key is 0.
            for(int i = 0; i < testItems; i++) {
                var itm = new PaymentMethodDescription();
                _testRepo._items.Add(itm);
            }
        }

        public bool IsNew() {
            return _isNew;
        }
        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }

        public bool IsLoaded() {
            return _isLoaded;
        }

        public bool IsDirty(){
            return _dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns(){
            return _dirtyColumns;
                
        }

        private static ITable tbl;
        private bool _isNew;
        private bool _isLoaded;
        
        /// <summary>
        /// Columns assigned since construction or since the last successful Update; created in
        /// Init, so it is never null for constructed instances.
        /// </summary>
        private List<IColumn> _dirtyColumns;
        
        private ZenvaLixDB _db;
                
        // .ctor
        public PaymentMethodDescription(string connectionString, string providerName){
            
            // An empty or null connection string falls back to the shared ZenvaLixDB.Instance and
            // ignores providerName.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();

        }
        //private instance initializer
        void Init(){
            // Test mode is chosen by comparing the connection string with "test", ignoring case,
            // so "TEST" also selects the in-memory repository.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if (TestMode){
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<PaymentMethodDescription>(_db);
            }
            // The schema is fetched only by the first instance to run Init; later instances reuse
            // it even if they point at another database.
            if (tbl == null){
                tbl = _repo.GetTable();
            }
            // A freshly built object counts as new, so its first Save inserts it.
            _isNew = true;
        }

        public PaymentMethodDescription() {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns {
            get{
                return tbl.Columns;
            }
        }
        
        public PaymentMethodDescription(Expression<Func<PaymentMethodDescription, bool>> expression):this(){
            // Runs the default constructor first, so the row is loaded from the shared default
            // database; IsLoaded reports whether a row matched.
            _isLoaded = _repo.Load(this, expression);
        }

        
        
       

        internal static IRepository<PaymentMethodDescription> GetRepo(string connectionString, string providerName) {
			// Runs before any repository is built, so every static query, page, lookup and delete
			// goes through it.
			LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
			if(String.IsNullOrEmpty(connectionString)){
				db = new ZenvaLixDB();
			} else {
				db = new ZenvaLixDB(connectionString, providerName);
			}
            IRepository<PaymentMethodDescription> repo=null;
			// Unlike Init, the test decision here comes from the database object's TestMode rather
			// than from the connection string.
			if(db.TestMode){
				SetTestRepo();
				repo = _testRepo;
			} else {
				repo = new SubSonicRepository<PaymentMethodDescription>(db);
			}
            
            return repo;
           }
        internal static IRepository<PaymentMethodDescription> GetRepo() {
            // Empty strings make GetRepo build a new default ZenvaLixDB.
            return GetRepo("", "");
        }

		
		public static PaymentMethodDescription SingleOrDefault(Expression<Func<PaymentMethodDescription, bool>> expression) {
		    var repo = GetRepo();
			var results = repo.Find(expression);
			PaymentMethodDescription single = null;
			// When several rows match, the first one returned by the repository is used; with
			// none, null comes back.
			if(results.Count() > 0){
				single = results.ToList()[0];
                single.SetIsLoaded(true);
			}
			return single;
		}

        public static PaymentMethodDescription SingleOrDefault(Expression<Func<PaymentMethodDescription, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            PaymentMethodDescription single = null;
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
        public static bool Exists(Expression<Func<PaymentMethodDescription, bool>> expression, string connectionString, string providerName) {
            // Builds a query over all rows and lets Any apply the filter, instead of materialising
            // a list.
            return (PaymentMethodDescription.All(connectionString, providerName).Any(expression));
        }
        
        public static bool Exists(Expression<Func<PaymentMethodDescription, bool>> expression) {
            return (PaymentMethodDescription.All().Any(expression));
        }


        public static IList<PaymentMethodDescription> Find(Expression<Func<PaymentMethodDescription, bool>> expression) {
            var repo = GetRepo();
			return repo.Find(expression).ToList();
        }
		
		public static IList<PaymentMethodDescription> Find(Expression<Func<PaymentMethodDescription, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }

		public static IQueryable<PaymentMethodDescription> All(string connectionString, string providerName) {
			//since All returns an IQueryable, we can have deferred execution - which makes this a bit tricky
			//we need to pass the connectionstring into the GetRepo so the deferred execution works out
			var repo = GetRepo(connectionString, providerName);
            return (IQueryable<PaymentMethodDescription>)repo.GetAll();
        }
        
        public static IQueryable<PaymentMethodDescription> All()
        {
            return GetRepo().GetAll();
        }

		public static PagedList<PaymentMethodDescription> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            return repo.GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<PaymentMethodDescription> GetPaged(string sortBy, int pageIndex, int pageSize) {
            var repo = GetRepo();
            return repo.GetPaged(sortBy, pageIndex, pageSize);
        }

	    public static PagedList<PaymentMethodDescription> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
			var repo = GetRepo(connectionString, providerName);
            return repo.GetPaged(pageIndex, pageSize);
        }
        public static PagedList<PaymentMethodDescription> GetPaged(int pageIndex, int pageSize) {
			var repo = GetRepo();
            return repo.GetPaged(pageIndex, pageSize);
        }
        
        

        public string KeyName() {
            return "PaymentMethodDescriptionId";
        }
        public object KeyValue() {
            return this.PaymentMethodDescriptionId;
        }

        /// <summary>
        /// Null and DBNull leave the key unchanged. Otherwise the value is converted to int and
        /// assigned through the property named by KeyName, so the setter also marks the key column
        /// dirty.
        /// </summary>
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value) {
                var convertedValue = value.ChangeTypeTo<int>();
                this.GetType().GetProperty(this.KeyName()).SetValue(this, convertedValue, null);
            }
        }
        
                    
        

        public override string ToString() {
            // Returns an empty string when CultureCode is null, so it is usable as a display
            // label.
            return this.CultureCode ?? String.Empty;
        }

        public override bool Equals(object obj) {
            // Only objects of exactly this type are compared by key; for example, two unsaved
            // items both with key 0 count as equal. Anything else falls back to reference
            // equality.
            if (obj != null && obj.GetType()==typeof(PaymentMethodDescription)) {
                var compare = (PaymentMethodDescription)obj;
                return object.Equals(compare.KeyValue(), this.KeyValue());
            }
            return base.Equals(obj);
        }

       public string DescriptorValue() {
            return this.CultureCode.ToString();
        }

        public string DescriptorColumn() {
            return "CultureCode";
        }
        public static string GetKeyColumn() {
            return "PaymentMethodDescriptionId";
        }
        public static string GetDescriptorColumn() {
            return "CultureCode";
        }
		
		
		
		 #region ' Foreign Keys '
        
        
        public IQueryable<PaymentMethod> PaymentMethods {
            get {
                var repo = PaymentMethod.GetRepo();
                // Deferred query: it runs only when enumerated and returns the PaymentMethod rows
                // whose PaymentMethodId equals this row's foreign key.
                return repo.GetAll().Where(items=>items.PaymentMethodId == this._PaymentMethodId);
            }
        }
        
        #endregion
        
    
        
		#region ' Schema Accessor '
		
		private int _PaymentMethodDescriptionId;
		private int _PaymentMethodId;
		private string _CultureCode;
		private string _DisplayName;
		private string _Description;
		
        public int PaymentMethodDescriptionId {
			get
			{
				return this._PaymentMethodDescriptionId;
			}
			set 
			{
				this._PaymentMethodDescriptionId = value;
                            // Each setter records its column once by name, even if the value did
                            // not change; a name missing from the schema records nothing.
                            var col = tbl.Columns.SingleOrDefault(x => x.Name == "PaymentMethodDescriptionId");
            if (col != null &&  !_dirtyColumns.Any(x => x.Name == col.Name))
                _dirtyColumns.Add(col);
			}
		}
		
		
		
		public int PaymentMethodId {
			get
			{
				return this._PaymentMethodId;
			}
			set 
			{
				this._PaymentMethodId = value;
                            var col = tbl.Columns.SingleOrDefault(x => x.Name == "PaymentMethodId");
            if (col != null &&  !_dirtyColumns.Any(x => x.Name == col.Name))
                _dirtyColumns.Add(col);
			}
		}
		
		
		
		public string CultureCode {
			get
			{
				return this._CultureCode;
			}
			set 
			{
				this._CultureCode = value;
                            var col = tbl.Columns.SingleOrDefault(x => x.Name == "CultureCode");
            if (col != null &&  !_dirtyColumns.Any(x => x.Name == col.Name))
                _dirtyColumns.Add(col);
			}
		}
		
		
		
		public string DisplayName {
			get
			{
				return this._DisplayName;
			}
			set 
			{
				this._DisplayName = value;
                            var col = tbl.Columns.SingleOrDefault(x => x.Name == "DisplayName");
            if (col != null &&  !_dirtyColumns.Any(x => x.Name == col.Name))
                _dirtyColumns.Add(col);
			}
		}
		
		
		
		public string Description {
			get
			{
				return this._Description;
			}
			set 
			{
				this._Description = value;
                            var col = tbl.Columns.SingleOrDefault(x => x.Name == "Description");
            if (col != null &&  !_dirtyColumns.Any(x => x.Name == col.Name))
                _dirtyColumns.Add(col);
			}
		}
		
		#endregion
		
       public DbCommand GetUpdateCommand(){
            if(TestMode){
                // In test mode an empty command from the provider is returned instead of generated
                // SQL.
                return _db.DataProvider.CreateCommand();
            }
			return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
		}
		public DbCommand GetInsertCommand(){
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
		
		public void Update() {
		    Update(_db.DataProvider);
		}
		public void Update(IDataProvider provider) {
			// With nothing dirty no call reaches the repository; the dirty list is emptied only
			// after the repository call returns.
			if(_dirtyColumns.Count>0) {
				_repo.Update(this, provider);
				_dirtyColumns.Clear();
			}
		}
		
		public void Add() {
		    Add(_db.DataProvider);
		}
		public void Add(IDataProvider provider) {
			// The key returned by the insert is written back through SetKeyValue. Dirty columns
			// are not cleared here, so a later Save on this object goes to Update with them.
			SetKeyValue(_repo.Add(this, provider));
			_isNew=false;
		}
		
		public void Save() {
		    Save(_db.DataProvider);
		}

	    public void Save(IDataProvider provider) {
			// The choice rests only on the IsNew flag, which Add, Load and SetIsNew change; it
			// does not look at the key value.
			if(_isNew)
				Add(provider);
			else
				Update(provider);
			_isNew=false;
		}
		
		public void Delete(IDataProvider provider) {
            // Deletes by this object's key through the instance's repository; the provider
            // argument is not passed on.
            _repo.Delete(KeyValue());
		}
		public void Delete() {
            Delete(_db.DataProvider);
		}

		public static void Delete(Expression<Func<PaymentMethodDescription, bool>> expression) {
		    var repo = GetRepo();
			// Deletes every row matching the expression, using a repository for the default
			// database.
			repo.DeleteMany(expression);
		}
		
		public void Load(IDataReader rdr) {
		    Load(rdr, true);
		}
		public void Load(IDataReader rdr, bool closeReader) {
		    // Only one row is read; if the reader has no row, the object stays unloaded and its
		    // fields keep their values.
		    if(rdr.Read()) {
		    
		        try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
		        } catch {
		            // On a mapping failure the object is marked not loaded and the exception is
		            // rethrown, and the reader is left open.
		            _isLoaded = false;
		            throw;
		        }
			} else {
                _isLoaded = false;
            }

            // When closeReader is true the reader is disposed both after a loaded row and when it
            // had no row.
            if (closeReader)
                rdr.Dispose();

		}

    }
}
