/*
 * Maps one row of a shipping method description table (key, owning shipping method id, display
 * name, description, delivery text, culture code) to an object that can load, insert, update and
 * delete itself. Every constructor ends in Init, which picks either a shared in-memory test
 * repository or a database-backed one, and caches the table schema in a static field. Each
 * property setter records its column in a dirty list, and Update sends changes only when that list
 * is non-empty. Static helpers build a fresh repository per call and run queries, paging and bulk
 * deletes without needing an instance.
 */
using System;
using System.Data;
using System.Linq;
using SubSonic.Extensions;

namespace ZenvaLix.Entities {

	/// <summary>
	/// Active record for a localized shipping method description.
	/// </summary>
	public class ShippingMethodDescription : SubSonic.Schema.IActiveRecord {

		#region " TestItems Testing Support "
		// Test mode
		private static System.Collections.Generic.IList<ShippingMethodDescription> TestItems;
		/// <summary>
		/// Shared by every instance and every static query in test mode, so items added through
		/// Setup are what Find, All and SingleOrDefault see later.
		/// </summary>
		private static SubSonic.Repository.TestRepository<ShippingMethodDescription> _testRepo;
		/// <summary>
		/// Set by Init; when true, the Get*Command methods return an empty provider command instead
		/// of building SQL.
		/// </summary>
		public bool TestMode;

		#endregion


		#region " Repo "

		private SubSonic.Repository.IRepository<ShippingMethodDescription> _repo;


		#endregion

		/// <summary>
		/// Static and filled only once, by the first instance's Init, so all later instances and
		/// every property setter use that first schema to look up columns.
		/// </summary>
		private static SubSonic.Schema.ITable tbl;
		private bool _isNew;
		private bool _isLoaded;
        /// <summary>
        /// Holds each changed column at most once, because the setters check by name before adding;
        /// no method in this class clears it.
        /// </summary>
        private System.Collections.Generic.List<SubSonic.Schema.IColumn> _dirtyColumns;
		ZenvaLixDB _db;
		public void SetIsLoaded(bool isLoaded){
		    _isLoaded = isLoaded;
		}

		private static void SetTestRepo() {
			// Creates the test repository only if none exists yet, so repeated calls keep the same
			// item list.
			_testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<ShippingMethodDescription>(new ZenvaLixDB());
		}
        public static void ResetTestRepo() {
            // Dropping the reference first forces SetTestRepo to build a new repository with an
            // empty state.
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(System.Collections.Generic.List<ShippingMethodDescription> testlist) {
			SetTestRepo();
            // Replaces the repository's items with the caller's list object itself, so later
            // changes to that list show up in test queries.
            _testRepo._items = testlist;
		}

        public static void Setup(ShippingMethodDescription item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }

        /// <summary>
        /// Adds the given number of default-constructed items, e.g. Setup(3) appends three records
        /// whose key is 0.
        /// </summary>
        public static void Setup(int testItems) {
            SetTestRepo();
            for (int i = 0; i < testItems; i++) {
                var item = new ShippingMethodDescription();
                _testRepo._items.Add(item);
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
        /// <summary>
        ///  Tells whether any column has changed
        /// </summary>
        public bool IsDirty()
        {
            return _dirtyColumns.Count > 0;
        }
        public System.Collections.Generic.List<SubSonic.Schema.IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }
		public ShippingMethodDescription(string connectionString, string providerName) {
            // A null or empty connection string falls back to the shared default database
            // instance; providerName is then ignored.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

	    void Init()
        {
            // Test mode is chosen only by the connection string text, compared without case, so
            // "test" and "TEST" both select the in-memory repository.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new System.Collections.Generic.List<SubSonic.Schema.IColumn>();
            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonic.Repository.SubSonicRepository<ShippingMethodDescription>(_db);
            }

            if (tbl == null)
            {
                // Only the first instance reads the schema; the setters need tbl set before any
                // property is assigned.
                tbl = _repo.GetTable();
            }

            // Every new object starts as new, so the first Save inserts rather than updates.
            _isNew = true;
        }
		public ShippingMethodDescription() {
            _db = ZenvaLixDB.Instance;
            Init();
		}

        public System.Collections.Generic.IList<SubSonic.Schema.IColumn> Columns {
			get {
				return tbl.Columns;
			}
		}
		/// <summary>
		/// Chains to the default constructor, so the lookup always runs against the default
		/// database; IsLoaded reports whether the repository found a match.
		/// </summary>
		public ShippingMethodDescription(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression) : this() {
          _isLoaded =  _repo.Load(this, expression);
		}

		internal static SubSonic.Repository.IRepository<ShippingMethodDescription> GetRepo(string connectionString, string providerName){
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
		    // Unlike the instance constructor, an empty connection string here creates a new
		    // database object rather than reusing the shared instance.
		    if (string.IsNullOrEmpty(connectionString))
		    {
		        db = new ZenvaLixDB();
		    }
		    else
		    {
		        db = new ZenvaLixDB(connectionString, providerName);
		    }
		    SubSonic.Repository.IRepository<ShippingMethodDescription> _repo;
			// Test mode is taken from the database object's own flag here, not from the "test"
			// string check that Init uses.
			if(db.TestMode){
				SetTestRepo();
				_repo = _testRepo;
			} else {
                _repo = new SubSonic.Repository.SubSonicRepository<ShippingMethodDescription>(db);
			}
			return _repo;
		}

		internal static SubSonic.Repository.IRepository<ShippingMethodDescription> GetRepo(){
		    return GetRepo("", "");
		}

		public static ShippingMethodDescription SingleOrDefault(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression) {
		    var repo = GetRepo();
			var results = repo.Find(expression);
			ShippingMethodDescription single = null;
			// When several rows match, the first one in the repository's order is returned; with
			// none, the result is null.
			if(results.Count() > 0){
				single = results.ToList()[0];
				single.SetIsLoaded(true);
			}
			return single;
		}
		public static ShippingMethodDescription SingleOrDefault(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            ShippingMethodDescription single = null;
			if(results.Count() > 0){
				single = results.ToList()[0];
				single.SetIsLoaded(true);
			}
			return single;
		}

		public static bool Exists(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression, string connectionString, string providerName) {
			// Builds the repository's full query and applies the predicate through Any, returning
			// false when nothing matches.
			return ShippingMethodDescription.All(connectionString, providerName).Any(expression);
		}
		public static bool Exists(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression) {
			return ShippingMethodDescription.All().Any(expression);
		}

		public static System.Collections.Generic.IList<ShippingMethodDescription> Find(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression) {
			var repo = GetRepo();
			return repo.Find(expression).ToList();
		}
		public static System.Collections.Generic.IList<ShippingMethodDescription> Find(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression, string connectionString, string providerName) {
			var repo = GetRepo(connectionString, providerName);
			return repo.Find(expression).ToList();
		}

		public static System.Linq.IQueryable<ShippingMethodDescription> All(string connectionString, string providerName){
			return GetRepo(connectionString, providerName).GetAll();
		}
		public static System.Linq.IQueryable<ShippingMethodDescription> All(){
			return GetRepo().GetAll();
		}

		public static SubSonic.Schema.PagedList<ShippingMethodDescription> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName){
			// sortBy is passed through unchanged to the repository's paging call.
			return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}
		public static SubSonic.Schema.PagedList<ShippingMethodDescription> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
		}
		
		public static SubSonic.Schema.PagedList<ShippingMethodDescription> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
		public static SubSonic.Schema.PagedList<ShippingMethodDescription> GetPaged(int pageIndex, int pageSize) {
			return GetRepo().GetPaged(pageIndex,pageSize);
		}

		#region ---- Active Record Support ----
        
        public string KeyName() {
			return "ShippingMethodDescriptionId";
		}
		
        public object KeyValue() {			
			return ShippingMethodDescriptionId;
		}

		
        /// <summary>
        /// Null and DBNull are ignored, so a failed insert that returns no key leaves the current
        /// key as it is.
        /// </summary>
        public void SetKeyValue(object value) {
		    if (value != null && value != DBNull.Value) {
				// Converts whatever the provider returned, such as a long 42 from an insert, to
				// the int 42 before assigning it.
				var settable = value.ChangeTypeTo<int>();
				// Goes through the property setter by reflection, so assigning the key also marks
				// the key column dirty.
				this.GetType().GetProperty(KeyName()).SetValue(this, settable, null);
			}
		}
		

		
        /// <summary>
        /// Uses the display name, or an empty string when DisplayName is null.
        /// </summary>
        public override string ToString() {			
			return this.DisplayName ?? String.Empty;
		}

		/// <summary>
		/// Two records of exactly this type are equal when their keys are equal, e.g. two unsaved
		/// records both keyed 0 compare equal; any other object falls back to reference equality.
		/// </summary>
		public override bool Equals(object obj) {
			if(obj != null && obj.GetType() == typeof(ShippingMethodDescription)){
				var compareTo = (ShippingMethodDescription)obj;
				return object.Equals(compareTo.KeyValue(), this.KeyValue());
			} else {
				return base.Equals(obj);
			}
		}
		
        public string DescriptorValue() {
			return this.DisplayName.ToString();
		}
		
        public string DescriptorColumn() {
			return "DisplayName";
		}
		
        public static string GetKeyColumn() {
			return "ShippingMethodDescriptionId";
		}

		
        public static string GetDescriptorColumn() {
			return "DisplayName";
		}

		#endregion

		#region ---- Foreign Keys/Lazy Loaded Properties ----
		/// <summary>
		/// Returns the ShippingMethod records related to this ShippingMethodDescription
		/// 
		/// </summary>
		public System.Linq.IQueryable<ZenvaLix.Entities.ShippingMethod> ShippingMethods {
			get { 
			var repo = ZenvaLix.Entities.ShippingMethod.GetRepo();
			// Filters the full shipping method query by this record's ShippingMethodId, so the
			// result is built lazily each time the property is read.
			return repo.GetAll().Where(items=>items.ShippingMethodId == _ShippingMethodId); }
		}

		#endregion

		private int _ShippingMethodDescriptionId;
		/// <summary>
		/// ShippingMethodDescriptionId
		/// </summary>
        public int ShippingMethodDescriptionId { 
			get
			{
				return this._ShippingMethodDescriptionId; 
			}
			set 
			{
			    this._ShippingMethodDescriptionId = value;
			    // Looks the column up by name in the cached schema; if the schema has no such
			    // column, the value still changes but nothing is marked dirty.
			    var col = tbl.Columns.SingleOrDefault(x =>  x.Name == "ShippingMethodDescriptionId");
                if (col != null)
                {
                    if (_dirtyColumns.Any(x => x.Name == col.Name) == false)
                        _dirtyColumns.Add(col);
                }
			}
		}
		private int _ShippingMethodId;
		/// <summary>
		/// ShippingMethodId
		/// </summary>
        public int ShippingMethodId { 
			get
			{
				return this._ShippingMethodId; 
			}
			set 
			{
			    this._ShippingMethodId = value;
			    var col = tbl.Columns.SingleOrDefault(x =>  x.Name == "ShippingMethodId");
                if (col != null)
                {
                    if (_dirtyColumns.Any(x => x.Name == col.Name) == false)
                        _dirtyColumns.Add(col);
                }
			}
		}
		private string _DisplayName;
		/// <summary>
		/// DisplayName
		/// </summary>
        public string DisplayName { 
			get
			{
				return this._DisplayName; 
			}
			set 
			{
			    this._DisplayName = value;
			    var col = tbl.Columns.SingleOrDefault(x =>  x.Name == "DisplayName");
                if (col != null)
                {
                    if (_dirtyColumns.Any(x => x.Name == col.Name) == false)
                        _dirtyColumns.Add(col);
                }
			}
		}
		private string _Description;
		/// <summary>
		/// Description
		/// </summary>
        public string Description { 
			get
			{
				return this._Description; 
			}
			set 
			{
			    this._Description = value;
			    var col = tbl.Columns.SingleOrDefault(x =>  x.Name == "Description");
                if (col != null)
                {
                    if (_dirtyColumns.Any(x => x.Name == col.Name) == false)
                        _dirtyColumns.Add(col);
                }
			}
		}
		private string _DeliveryText;
		/// <summary>
		/// DeliveryText
		/// </summary>
        public string DeliveryText { 
			get
			{
				return this._DeliveryText; 
			}
			set 
			{
			    this._DeliveryText = value;
			    var col = tbl.Columns.SingleOrDefault(x =>  x.Name == "DeliveryText");
                if (col != null)
                {
                    if (_dirtyColumns.Any(x => x.Name == col.Name) == false)
                        _dirtyColumns.Add(col);
                }
			}
		}
		private string _CultureCode;
		/// <summary>
		/// CultureCode
		/// </summary>
        public string CultureCode { 
			get
			{
				return this._CultureCode; 
			}
			set 
			{
			    this._CultureCode = value;
			    var col = tbl.Columns.SingleOrDefault(x =>  x.Name == "CultureCode");
                if (col != null)
                {
                    if (_dirtyColumns.Any(x => x.Name == col.Name) == false)
                        _dirtyColumns.Add(col);
                }
			}
		}

		#region ---- Update/Insert/Delete Commands ----
        
	    public System.Data.Common.DbCommand GetUpdateCommand()
	    {
			// In test mode no SQL is generated; the caller gets a blank command from the data
			// provider.
			if (TestMode)
				return _db.DataProvider.CreateCommand();
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
		}


	    public System.Data.Common.DbCommand GetInsertCommand()
	    {
			if (TestMode)
				return _db.DataProvider.CreateCommand();
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
		}
		
	    public System.Data.Common.DbCommand GetDeleteCommand()
	    {
			if (TestMode)
				return _db.DataProvider.CreateCommand();
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
		}

        public void Update() {
            Update(_db.DataProvider);
        }

        public void Update(SubSonic.DataProviders.IDataProvider provider)
        {
            // Skips the repository call entirely when no setter has run since the object was
            // created.
            if (_dirtyColumns.Count > 0)
            {
                _repo.Update(this, provider);
            }

        }

        public void Add() {
            Add(_db.DataProvider);
        }
        
        public void Add(SubSonic.DataProviders.IDataProvider provider) {
            // The repository returns the new key, which is written back so the object can later be
            // updated or deleted by it.
            var newKey = _repo.Add(this, provider);
            SetKeyValue(newKey);
            _isNew = false;
        }

        public void Save() {
            Save(_db.DataProvider);
        }
        
        /// <summary>
        /// Chooses insert or update by the _isNew flag; after either, the object counts as
        /// existing, so a second Save, e.g. after changing Description, becomes an update.
        /// </summary>
        public void Save(SubSonic.DataProviders.IDataProvider provider) {
            if (_isNew) {
                Add(provider);
            }else {
                Update(provider);
            }
            _isNew = false;
        }

        public void Delete(SubSonic.DataProviders.IDataProvider provider)
        {
            // Deletes by the current key value through this object's repository.
            _repo.Delete(this.KeyValue());
        }

        public void Delete()
        {
            Delete(_db.DataProvider);
        }
        /// <summary>
        /// Builds a fresh default repository and removes every row matching the predicate.
        /// </summary>
        public static void Delete(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression) {
            var repo = GetRepo();
            repo.DeleteMany(expression);
		}

        #region  Load from an IDataReader
        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }
        public void Load(IDataReader rdr, bool closeReader) {
            // Only the reader's next row is read; if there is none, the object is marked not
            // loaded and keeps its current values.
            if(rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;

                } catch {
                    _isLoaded = false;
                    // The flag is cleared before rethrowing, so a failed mapping never looks
                    // loaded; the reader is then not disposed here.
                    throw;
                }
            } else {
                _isLoaded = false;
            }
            // The reader is disposed whether or not a row was found, unless the caller passes
            // false to keep it open.
            if(closeReader)
                rdr.Dispose();

        }
		#endregion


	#endregion
	}
}
