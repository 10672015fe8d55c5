using SubSonic.DataProviders;
using SubSonic.Extensions;
using ZenvaLix.Licensing;
using Query = SubSonic.Query;
using SubSonic.Repository;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;

namespace ZenvaLix.Entities
{
	/// <summary>
	/// A class which represents the Target table in the ZenvaLixDB database.
	/// </summary>
    [Serializable]
	[SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_Target")]
	public class Target: SubSonic.Schema.IActiveRecord
	{
        // Test item storage for unit testing
        static IList<Target> TestItems;

		// Test repository
		static TestRepository<Target> _testRepo;
		
		// Flag to mark if test mode is active
		public bool TestMode;
		
		// For supporting test suite
		IRepository<Target> _repo;

		/// <summary>
		/// This is shared by all instances, and property setters read it to find the column to mark
		/// dirty.
		/// </summary>
		static SubSonic.Schema.ITable tbl;
		
        // This is us flagging the record as new or not
		bool _isNew = false;
		
		// This is us flagging the record as loaded or not
		// handy if we execute an insert, update, or delete - we'll force a data reload
		bool _isLoaded = false;
		
		// List of dirty columns where we track dirty columns here, store them in our update statement, and clear the dirty column listing on save;
		List<SubSonic.Schema.IColumn> _dirtyColumns;
		
		ZenvaLixDB _db;

		int _TargetId;
		int _CampaignItemId;
		bool _EnabledForDisplay;
		bool _EnabledForApply;

		#region .ctors and Default Settings

        /// <summary>
        /// Marks a record as loaded or unloaded
        /// </summary>
        /// <param name="isLoaded">if set to <c>true</c> [is loaded].</param>
        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        }


		static void SetTestRepo()
		{
		    // An existing test repository is kept. Only ResetTestRepo makes a new one.
		    _testRepo = _testRepo ?? new TestRepository<Target>(new ZenvaLixDB());
		}
		
		/// <summary>
        /// unit tests don't all run concurrently, ensure each
        ///  test starts with a fresh repo
		/// </summary>
        public static void ResetTestRepo()
		{
			// Clearing the repository first makes SetTestRepo build a fresh one, which drops items
			// added by earlier tests.
			_testRepo = null;
			SetTestRepo();
		}

		/// <summary>
		/// Setup a list of domain object instances to test against.  Creates a test repository that
		/// is used when ZenvaLixDB.TestMode is true.
		/// </summary>
		/// <param name="testlist"></param>
        public static void Setup(List<Target> testlist)
		{
			SetTestRepo();
			// The caller's list is used by reference, so later Setup(item) calls also add to that
			// list.
			_testRepo._items = testlist;
		}

		/// <summary>
		/// Add a domain object instance to domain object instance collection used for testing. Creates a test repository that
		/// is used when ZenvaLixDB.TestMode is true.
		/// </summary>
		/// <param name="item"></param>
        public static void Setup(Target item)
		{
			SetTestRepo();
			_testRepo._items.Add(item);
		}

		/// <summary>
		/// Basic Setup of test data allowing for x count of random items to be created for the 
		/// respoective list of domain object, Target
		/// </summary>
		/// <param name="testItems"></param>
        public static void Setup(int testItems)
		{
			SetTestRepo();
            for (int i = 0; i < testItems; i++)
			{
                // Generated items keep default values, so every TargetId is 0. Equals therefore
                // treats any two of them as equal.
                Target item = new Target();
				_testRepo._items.Add(item);
			}
		}

        /// <summary>
        /// Determines whether this instance is new.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </returns>
        public bool IsNew()
        {
            return _isNew;
        }

        /// <summary>
        /// Sets the is new.
        /// </summary>
        /// <param name="isNew">if set to <c>true</c> [is new].</param>
        public void SetIsNew(bool isNew)
        {
            _isNew = isNew;
        }

        /// <summary>
        /// Determines whether this instance is loaded.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is loaded; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLoaded()
        {
            return _isLoaded;
        }

        /// <summary>
        /// Determines whether this instance is dirty.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDirty()
        {
            // Only columns assigned through the property setters count. Nothing in this class
            // clears the list.
            return _dirtyColumns.Count > 0;
        }

        /// <summary>
        /// Returns the dirty columns for this entity instance, ready to be used in the update query
        /// </summary>
        /// <returns></returns>
        public List<SubSonic.Schema.IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }

        /// <summary>
        /// .ctor 
        /// </summary>
        public Target(string connectionString, string providerName)
        {
			_db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
        }

		void Init()
		{

			// TestMode is set only when the connection string of _db is the word
			// "test", in any letter case. Such an instance then works against the shared static
			// test repository instead of the database.
			TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
			_dirtyColumns = new List<SubSonic.Schema.IColumn>();
			
			// If in test mode, just use the test repo
			if (TestMode)
			{
				SetTestRepo();
                _repo = _testRepo;
			}
			else
				_repo = new SubSonicRepository<Target>(_db);

			// tbl is static and is filled once, from the first repository built. Every later
			// instance reuses that schema whether it is in test mode or not.
			if(tbl == null)
				tbl = _repo.GetTable();
			
			// A constructed instance always starts as new, so Save inserts it until Load or a Save
			// clears the flag.
			_isNew = true;
		}


		/// <summary>
		/// .ctor - initializes a new instance of the <see cref="Target"/> class with a ZenvaLixDB.Instance
		/// </summary>
		public Target()
		{
			_db = ZenvaLixDB.Instance;
			Init();
		}
		#endregion
		#region Schema and Query Accessor

		public System.Collections.Generic.IList<SubSonic.Schema.IColumn> Columns
		{
            get { return tbl.Columns; }
		}
		#endregion
		#region Props

		#endregion
		#region ctor
		public Target(Expression<Func<Target, bool>> expression)
            : this()
        {
			// This is true only when the repository found a row matching the expression.
			_isLoaded = _repo.Load<Target>(this, expression);
        }
		#endregion		

		#region Public Properties
		
		public IQueryable<CategoryTarget> CategoryTargets {
			get {
				
				return CategoryTarget.GetRepo().GetAll().Where(items => items.CategoryTargetId == this._TargetId);
			}
		}
        public IQueryable<ProductCatalogTarget> ProductCatalogTargets
        {
            get
            {

                return ProductCatalogTarget.GetRepo().GetAll().Where(items => items.ProductCatalogTargetId == this._TargetId);
            }
        }
        public IQueryable<ProductTarget> ProductTargets
        {
            get
            {

                return ProductTarget.GetRepo().GetAll().Where(items => items.ProductTargetId == this._TargetId);
            }
        }
        public IQueryable<CampaignItem> CampaignItems
        {
            get
            {

                return CampaignItem.GetRepo().GetAll().Where(items => items.CampaignItemId == this._CampaignItemId);
            }
        }
        public IQueryable<VoucherTarget> VoucherTargets
        {
            get
            {

                return
                    VoucherTarget.GetRepo().GetAll().Where(items => items.VoucherTargetId == this._TargetId);
            }
        }

		#endregion

		#region ActiveRecord Support

		
		//gets an IRepository for this class.  This is a static property, so we can call from our static methods
		internal static IRepository<Target> GetRepo(string connectionString, string providerName)
		{
		    // Every static accessor comes through here, so the license is checked on each lookup,
		    // existence test, page fetch and static delete.
		    LicensingService.AuthenticateLicense();

		    ZenvaLixDB db;
            // A null or empty connection string selects the default ZenvaLixDB, and providerName
            // is then not used.
            if (string.IsNullOrEmpty(connectionString))
                db = new ZenvaLixDB();
            else
                db = new ZenvaLixDB(connectionString, providerName);

			IRepository<Target> _repo;
			// Test mode here comes from the database object built for this call, not from any
			// instance's TestMode field.
			if (db.TestMode) {
				SetTestRepo();
                _repo = _testRepo;
            } else
                _repo = new SubSonicRepository<Target>(db);
			
			return _repo;
		}
		internal static IRepository<Target> GetRepo()
        {
			return GetRepo("","");
		}
		
				
		//pretty basic accessors - they just call the underlying IRepository methods

		/// <summary>
		/// Returns a single item - this will use the passed expression to load any type of record you wish
		/// </summary>
		/// <param name="expression"></param>
		/// <returns></returns>
		public static Target SingleOrDefault(Expression<Func<Target, bool>> expression)
		{		    
			IRepository<Target> _repo = GetRepo();
			var coll = _repo.Find(expression);
            Target item = null;
            // Only the first match is returned, and any further matches are ignored. The result is
            // null when nothing matches.
            if (coll.Count() > 0)
            {
                item = coll.ToList()[0];
                // Only SingleOrDefault marks its result as loaded. Items from Find and All are
                // returned without it.
                item.SetIsLoaded(true);
            }
			return item;
		}

		public static Target SingleOrDefault(Expression<Func<Target, bool>> expression, string connectionString, string providerName)
		{
			IRepository<Target> _repo = GetRepo(connectionString, providerName);
			var coll = _repo.Find(expression);
            Target item = null;
            if (coll.Count() > 0)
            {
                item = coll.ToList()[0];
                item.SetIsLoaded(true);
            }
			return item;
		}
		
		public static bool Exists(Expression<Func<Target, bool>> expression, string connectionString, string providerName)
        {
            // The expression is applied to the full queryable from All, so the repository's query
            // provider evaluates it.
            return All(connectionString, providerName).Any(expression);
		}
		public static bool Exists(Expression<Func<Target, bool>> expression)
        {
			return All().Any(expression);
		}

        /// <summary>
        /// Returns a collection of Target
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
		public static IList<Target> Find(Expression<Func<Target, bool>> expression)
		{
			IRepository<Target> _repo = GetRepo();
			return _repo.Find(expression).ToList();
		}

        /// <summary>
        /// Returns a collection of Target
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
		public static IList<Target> Find(Expression<Func<Target, bool>> expression, string connectionString, string providerName)
		{
			IRepository<Target> _repo = GetRepo(connectionString, providerName);
			return _repo.Find(expression).ToList();
		}

		public static IQueryable<Target> All(string connectionString, string providerName)
		{
		    return GetRepo(connectionString, providerName).GetAll();
		}
		public static IQueryable<Target> All()
		{
			return GetRepo().GetAll();
		}

		public static SubSonic.Schema.PagedList<Target> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
		{
			return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}
		public static SubSonic.Schema.PagedList<Target> GetPaged(string sortBy, int pageIndex, int pageSize)
		{
			return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
		}

		public static SubSonic.Schema.PagedList<Target> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
		{
			return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
		public static SubSonic.Schema.PagedList<Target> GetPaged(int pageIndex, int pageSize)
		{
			return GetRepo().GetPaged(pageIndex, pageSize);
		}

        /// <summary>
        /// This is an ActiveRecord class wrapping a table in ZenvaLixDB
        /// </summary>		
		public string KeyName() { return Target.GetKeyColumn(); }
        /// <summary>
        /// TargetId is boxed here. Equals compares the boxed ints by value, so 5 equals 5 across
        /// instances.
        /// </summary>
        public object KeyValue() { return this.TargetId; }
		public void SetKeyValue(object value) {
		    if (value != null && value != DBNull.Value) {
				// The incoming key is converted to int, for example an identity value returned as
				// decimal 42 becomes 42. Null and DBNull leave the key unchanged.
				var convertedValue = value.ChangeTypeTo<int>();
				// The property is found by the name from GetKeyColumn. Renaming TargetId means
				// changing that string as well.
				var propInfo = GetType().GetProperty(KeyName());
				propInfo.SetValue(this,convertedValue,null);
			}
		}
		
		/// <summary>
		/// Return the object's "Descriptor", the value of the column flagged as this objects descriptor/name.<br/>
        /// <br/>
        /// Shortcut method to get the value of the column flagged as this objects descriptor.<br/>
		/// <br/>
		/// For example: Product.Descriptor may return the value of the column that is flagged as
		/// the descriptor/name column. This value could then be used in list controls, etc.
		/// </summary>		
		public override string ToString()
        {
        	// ToString and DescriptorValue both give CampaignItemId, not the key.
        	return CampaignItemId.ToString();
		} 

		/// <summary>
		/// Override of .Equals, does a comparison against the incoming instance's KeyValue
		/// with this instance's KeyValue.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>True if the two objects have identical KeyValues</returns>
        public override bool Equals(object obj)
        {
            // Only an exact Target type is compared by key. Any other type falls back to reference
            // equality.
            if (obj != null && obj.GetType().Equals(typeof(Target)))
            {
                Target compare = (Target)obj;
                return compare.KeyValue().Equals(KeyValue());
            }
			return base.Equals(obj);
		}

		/// <summary>
		/// Returns the column flagged as the descriptor/name for this object
		/// </summary>
		/// <returns></returns>
		public string DescriptorValue() {
            return this.CampaignItemId.ToString();
		}
		public string DescriptorColumn() { return "CampaignItemId"; }
		public static string GetKeyColumn() { return "TargetId"; }
        public static string GetDescriptorColumn() { return "CampaignItemId"; }

        #endregion

		#region Props
		  
		[SubSonic.Schema.SubSonicPrimaryKey()]
		[SubSonic.Schema.SubSonicDataType(DbType.Int32, 10, 0)]
		[SubSonic.Schema.SubSonicColumnOrdinal(0)]
		[SubSonic.Schema.SubSonicNullString("NULL")]
		[SubSonic.Schema.SubSonicDefaultSetting("", false)]		
        [SubSonic.Schema.SubSonicColumnNameAttribute("TargetId")]
        public  int TargetId
		{
			get { return _TargetId; }
			set 
			{
				_TargetId = value;
				// A column is added to the dirty list at most once, even if the value is set
				// repeatedly or set to the same value.
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "TargetId");
				// When the schema lacks the column, the value is still stored but never marked
				// dirty, so Update skips it.
				if (col != null && !_dirtyColumns.Any(x=>x.Name == col.Name)) 
					_dirtyColumns.Add(col);
			}
		}
		  
		[SubSonic.Schema.SubSonicForeignKey(typeof(CampaignItem), "CampaignItemId")]
		[SubSonic.Schema.SubSonicDataType(DbType.Int32, 10, 0)]
		[SubSonic.Schema.SubSonicColumnOrdinal(1)]
		[SubSonic.Schema.SubSonicNullString("NULL")]
		[SubSonic.Schema.SubSonicDefaultSetting("(0)", false)]
        [SubSonic.Schema.SubSonicColumnNameAttribute("CampaignItemId")]
        public int CampaignItemId
		{
			get { return _CampaignItemId; }
			set 
			{
				_CampaignItemId = value;
				// The same rule applies here: the column is marked dirty once, whatever value is
				// written.
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "CampaignItemId");
				if (col != null && !_dirtyColumns.Any(x=>x.Name == col.Name)) 
					_dirtyColumns.Add(col);
			}
		}
		  
		[SubSonic.Schema.SubSonicDataType(DbType.Boolean, 2, 0)]
		[SubSonic.Schema.SubSonicColumnOrdinal(2)]
		[SubSonic.Schema.SubSonicNullString("NULL")]
		[SubSonic.Schema.SubSonicDefaultSetting("((0))", false)]
        [SubSonic.Schema.SubSonicColumnNameAttribute("EnabledForDisplay")]
        public bool EnabledForDisplay
		{
			get { return _EnabledForDisplay; }
			set 
			{
				_EnabledForDisplay = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "EnabledForDisplay");
				if (col != null && !_dirtyColumns.Any(x=>x.Name == col.Name)) 
					_dirtyColumns.Add(col);
			}
		}
		  
		[SubSonic.Schema.SubSonicDataType(DbType.Boolean, 2, 0)]
		[SubSonic.Schema.SubSonicColumnOrdinal(3)]
		[SubSonic.Schema.SubSonicNullString("NULL")]
		[SubSonic.Schema.SubSonicDefaultSetting("((0))", false)]
        [SubSonic.Schema.SubSonicColumnNameAttribute("EnabledForApply")]
        public bool EnabledForApply
		{
			get { return _EnabledForApply; }
			set 
			{
				_EnabledForApply = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "EnabledForApply");
				if (col != null && !_dirtyColumns.Any(x=>x.Name == col.Name)) 
					_dirtyColumns.Add(col);
			}
		}
		#endregion 

		#region Query Factory

		/// <summary>
        /// Builds a query that can be executed to update a record in the ZenvaLixDB demo table.
		/// </summary>
        /// <returns></returns>
        public DbCommand GetUpdateCommand() {
            // In test mode this returns an empty command with no SQL text.
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }

            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
		}

		/// <summary>
        /// Builds an insert query that can be executed to insert a record in the ZenvaLixDB demo table.
		/// </summary>
        /// <returns></returns>
        public DbCommand GetInsertCommand() {
            // In test mode this returns an empty command with no SQL text.
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }

            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
		}

		/// <summary>
        /// Builds a delete query that can be executed to delete a record in the ZenvaLixDB demo table.
		/// </summary>
        /// <returns></returns>
        public DbCommand GetDeleteCommand() {
            // In test mode this returns an empty command with no SQL text.
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }

            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
		}

		/// <summary>
		/// Performs an Update query, and preserves original values
		/// </summary>
        public void Update()
        {
		    Update(_db.DataProvider);
		}
		
		/// <summary>
		/// Performs an Update query, and preserves original values
		/// taking a dataprovider param, to allow use of one-time connections
		/// </summary>
		/// <param name="provider"></param>
        public void Update(IDataProvider provider)
        {
		    // No update is sent when no property was set. The dirty list is not cleared
		    // afterwards.
		    if(_dirtyColumns.Count > 0)
                _repo.Update(this, provider);			
		}

		/// <summary>
        /// Performs an Insert query, and sets the primary key identity value (if there is one)
		/// </summary>
        public void Add()
        {
            Add(_db.DataProvider);
        }
		
		/// <summary>
		/// Performs an Insert query, and sets the primary key identity value (if there is one)
        /// taking a dataprovider param, to allow use of one-time connections
		/// </summary>
        /// <param name="provider"></param>
        public void Add(IDataProvider provider)
        {
            // The value Add returns is written back as the key, for example an identity created by
            // the database. A null result leaves TargetId unchanged.
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }


		/// <summary>
		/// Saves, then sets IsNew to false
		/// </summary>
		public void Save() 
		{
			Save(_db.DataProvider);
        }
		
		/// <summary>
		/// Saves a record to the database
		/// taking a dataprovider param, to allow use of one-time connections
		/// </summary>
		/// <param name="provider"></param>
		public void Save(IDataProvider provider) 
		{
			// Insert or update is chosen from _isNew alone, not from whether TargetId is 0.
			if (_isNew) 
	            Add(provider);
			else
				Update(provider);
			// The flag is cleared after either path, so a second Save on the same instance updates
			// instead of inserting again.
			_isNew = false;
	    }


		/// <summary>
        /// Performs a delete on a ZenvaLixDB object 
		/// taking a dataprovider param, to allow use of one-time connections
		/// </summary>
		/// <param name="provider"></param>
        public void Delete(IDataProvider provider)
        {
            _repo.Delete(KeyValue());
		}
		 
		/// <summary>
        /// Performs a delete on a ZenvaLixDB object
		/// </summary>
        public void Delete()
        {
            Delete(_db.DataProvider);
		}

		/// <summary>
		/// Performs a deletion using a custom expression to perform a delete
		/// </summary>
		/// <param name="expression"></param>
        public static void Delete(Expression<Func<Target, bool>> expression)
        {
			IRepository<Target> _repo = GetRepo();
			// This runs through GetRepo, so the license check and the default connection apply.
			_repo.DeleteMany(expression);
		}

        #endregion


        #region System.Data.IDataReader Support

        /// <summary>
        /// Loads the specified RDR.
        /// </summary>
        /// <param name="rdr">The RDR.</param>
        public void Load(IDataReader rdr)
        {
            Load(rdr, true);
        }
        /// <summary>
        /// Loads the specified RDR.
        /// </summary>
        /// <param name="rdr">The RDR.</param>
        /// <param name="closeReader">if set to <c>true</c> [close reader].</param>
        public void Load(IDataReader rdr, bool closeReader)
        {
            // Only one row is read, and the reader is advanced by that single row.
            if (rdr.Read())
            {
                try
                {
                    rdr.Load(this);
                    // A record loaded from a reader is treated as existing, so a later Save
                    // updates it.
                    _isNew = false;	
					_isLoaded = true;
                }
                catch
                {
                    _isLoaded = false;
                    // The original exception is rethrown, and the reader is not disposed on this
                    // path.
                    throw;
                }
            }
            else
            {
                // With no row, _isNew keeps its previous value.
                _isLoaded = false;
            }
            
            // When closeReader is false, the reader stays open so the caller can read further
            // rows.
            if (closeReader)
                rdr.Dispose();
        }

        #endregion
    }
}
