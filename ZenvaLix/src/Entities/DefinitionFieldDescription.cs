/*
 * An active-record entity for one database table that holds five column values and tracks which
 * columns have been assigned since construction. Each instance picks its repository in Init: a
 * single static in-memory test repository when its connection string is "test", otherwise a
 * SubSonic repository over its own database. The static query methods make the same choice through
 * GetRepo, but from ZenvaLixDB.TestMode. The column schema in the static field tbl comes from the
 * first instance's repository and is read by every property setter. Save picks Add or Update from
 * the _isNew flag, and Load fills the fields from a data reader row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SubSonic;
using SubSonic.Linq;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using System.Data;
using System.Data.Common;
using System.Linq.Expressions;
using System.Collections;

namespace ZenvaLix.Entities {
	/// <summary>
	/// Table: DefinitionFieldDescription
	/// Primary Key: DefinitionFieldDescriptionId
	/// </summary>
	
    [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_DefinitionFieldDescription")]
    public class DefinitionFieldDescription : IActiveRecord {
		private static IList<DefinitionFieldDescription> TestItems;
		/// <summary>
		/// One in-memory repository shared by every test-mode instance and by GetRepo; SetTestRepo
		/// creates it on first need.
		/// </summary>
		private static SubSonic.Repository.TestRepository<DefinitionFieldDescription> _testRepo;
        /// <summary>
        /// Set by Init; when true, the Get…Command methods return an empty provider command instead
        /// of generated SQL.
        /// </summary>
        public bool TestMode = false;
		private SubSonic.Repository.IRepository<DefinitionFieldDescription> _repo;

        /// <summary>
        /// Static and filled only once, from whichever repository the first instance gets, then
        /// reused by all instances.
        /// </summary>
        private static ITable tbl;
		private bool _isNew;
        private bool _isLoaded;
		/// <summary>
		/// Columns whose property setter has run; each column name appears at most once, and
		/// IsDirty and Update depend on it.
		/// </summary>
		private List<IColumn> _dirtyColumns;
		private ZenvaLixDB _db;
		private int _DefinitionFieldDescriptionId;
		private string _CultureCode;
		private string _DisplayName;
		private string _Description;
		private int _DefinitionFieldId;
		public void SetIsLoaded(bool isLoaded) {
			this._isLoaded = isLoaded;
		}

        /// <summary>
        /// Keeps an existing repository, so repeated calls keep the items already added.
        /// </summary>
        private static void SetTestRepo() {
			_testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<DefinitionFieldDescription>(new ZenvaLixDB());
		}
		/// <summary>
		/// Discards the shared repository and every item Setup put in it, then builds an empty one.
		/// </summary>
		public static void ResetTestRepo() {
		    _testRepo = null;
		    SetTestRepo();
		}
		/// <summary>
		/// Assigns the caller's list object itself, so later changes to that list are seen by the
		/// repository.
		/// </summary>
		public static void Setup(List<DefinitionFieldDescription> testlist) {
		    SetTestRepo();
		    _testRepo._items = testlist;
		}
		
		public static void Setup(DefinitionFieldDescription item) {
		    SetTestRepo();
			_testRepo._items.Add(item);
		}
		
        /// <summary>
        /// Adds testItems items with default values (key 0, null strings); for example, 3 adds
        /// three such items, and zero or a negative count adds none. Each item runs Init against
        /// ZenvaLixDB.Instance.
        /// </summary>
        public static void Setup(int testItems) {
		    SetTestRepo();
		    for(int i = 0; i < testItems; i++){
                var item = new DefinitionFieldDescription();
                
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
		/// True once any setter has run whose column exists in tbl; setting a property to the same
		/// value still counts.
		/// </summary>
		public bool IsDirty() {
			return _dirtyColumns.Count > 0;
		}

		public List<IColumn> GetDirtyColumns() {
			return _dirtyColumns;
		}
        /// <summary>
        /// An empty or null connection string uses the shared ZenvaLixDB.Instance, otherwise a new
        /// database built from the given string and provider.
        /// </summary>
        public DefinitionFieldDescription(string connectionString, string providerName) {
			_db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
		}

        void Init()
        {
            // Test mode is chosen only by this item's database connection string being "test"
            // (any case).
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
		    _dirtyColumns = new List<IColumn>();

            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonic.Repository.SubSonicRepository<DefinitionFieldDescription>(_db);
            }
            // Because tbl is static, a test-mode first instance gives every later instance the
            // test repository's schema.
            if (tbl == null)
            {
                tbl = _repo.GetTable();
            }
            // New instances count as unsaved, so Save inserts them.
            _isNew = true;
        }

		public DefinitionFieldDescription() {
			_db = ZenvaLixDB.Instance;
            Init();
		}

	    public IList<IColumn> Columns {
	        get{
	            return tbl.Columns;   
	        }
	    }

		/// <summary>
		/// Runs the parameterless constructor first, then fills this instance from the repository;
		/// IsLoaded takes the repository's result.
		/// </summary>
		public DefinitionFieldDescription(Expression<Func<DefinitionFieldDescription, bool>> expression): this() {
			this._isLoaded = this._repo.Load(this, expression);
		}

        /// <summary>
        /// Calls AuthenticateLicense on every call. Unlike the constructor, an empty connection
        /// string builds a new ZenvaLixDB rather than using Instance, and test mode comes from
        /// _db.TestMode instead of comparing the connection string.
        /// </summary>
        internal static SubSonic.Repository.IRepository<DefinitionFieldDescription> GetRepo(string connectionString, string providerName) {
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			ZenvaLixDB _db;
			if(string.IsNullOrEmpty(connectionString))
			    _db = new ZenvaLixDB();
			else
			    _db = new ZenvaLixDB(connectionString, providerName);
			SubSonic.Repository.IRepository<DefinitionFieldDescription> _repo;
            if (_db.TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonic.Repository.SubSonicRepository<DefinitionFieldDescription>(_db);
            }
            return _repo;
        }

        /// <summary>
        /// Empty strings select the default database.
        /// </summary>
        internal static SubSonic.Repository.IRepository<DefinitionFieldDescription> GetRepo() {
			return DefinitionFieldDescription.GetRepo("", "");
		}

		/// <summary>
		/// Returns null when nothing matches; otherwise takes the first match and marks it loaded
		/// and not new, so a later Save updates it instead of inserting.
		/// </summary>
		public static DefinitionFieldDescription SingleOrDefault(Expression<Func<DefinitionFieldDescription, bool>> expression) {
		    var repo = GetRepo();
			var results = repo.Find(expression);
			DefinitionFieldDescription single = null;
			if(results.Count() > 0){
				single = results.ToList()[0];
				single.SetIsLoaded(true);
				single.SetIsNew(false);
			}
			return single;
		}

		public static DefinitionFieldDescription SingleOrDefault(Expression<Func<DefinitionFieldDescription, bool>> expression, string connectionString, string providerName) {
			var repo = DefinitionFieldDescription.GetRepo(connectionString, providerName);
			var results = repo.Find(expression);
			DefinitionFieldDescription single = null;
			if(results.Count() > 0){
				single = results.ToList()[0];
				single.SetIsLoaded(true);
				single.SetIsNew(false);
			}
			return single;
		}

		/// <summary>
		/// Applies the expression to the queryable from All, so the filter runs through the
		/// repository's query provider.
		/// </summary>
		public static bool Exists(Expression<Func<DefinitionFieldDescription, bool>> expression, string connectionString, string providerName) {
			return DefinitionFieldDescription.All(connectionString, providerName).Any(expression);
		}
		public static bool Exists(Expression<Func<DefinitionFieldDescription, bool>> expression) {
			return DefinitionFieldDescription.All().Any(expression);
		}
		public static IList<DefinitionFieldDescription> Find(Expression<Func<DefinitionFieldDescription, bool>> expression) {
		    var repo = GetRepo();
			return repo.Find(expression).ToList();
		}

		public static IList<DefinitionFieldDescription> Find(Expression<Func<DefinitionFieldDescription, bool>> expression, string connectionString, string providerName) {
			var repo = DefinitionFieldDescription.GetRepo(connectionString, providerName);
			return repo.Find(expression).ToList();
		}

		public static IQueryable<DefinitionFieldDescription> All(string connectionString, string providerName) {
			var repo = DefinitionFieldDescription.GetRepo(connectionString, providerName);
			return repo.GetAll();
		}

        public static IQueryable<DefinitionFieldDescription> All()
        {
            return DefinitionFieldDescription.GetRepo().GetAll();
		}

		/// <summary>
		/// sortBy is handed to the repository as given; paging follows that repository's rules.
		/// </summary>
		public static PagedList<DefinitionFieldDescription> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
			var repo = DefinitionFieldDescription.GetRepo(connectionString, providerName);
			return repo.GetPaged(sortBy, pageIndex, pageSize);
		}
        public static PagedList<DefinitionFieldDescription> GetPaged(string sortBy, int pageIndex, int pageSize) {
			return DefinitionFieldDescription.GetRepo().GetPaged(sortBy, pageIndex, pageSize);
		}
        public static PagedList<DefinitionFieldDescription> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
			return DefinitionFieldDescription.GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
        public static PagedList<DefinitionFieldDescription> GetPaged(int pageIndex, int pageSize) {
            return DefinitionFieldDescription.GetRepo().GetPaged(pageIndex, pageSize);
        }

        /// <summary>
        /// Must match the key property's name, because SetKeyValue finds the property by reflection
        /// with this string.
        /// </summary>
        public string KeyName() {
            return "DefinitionFieldDescriptionId";
        }

		public object KeyValue() {
			return this.DefinitionFieldDescriptionId;
		}

        /// <summary>
        /// Null or DBNull leaves the key unchanged; any other value is converted to int and
        /// assigned through the property setter, so the key column also becomes dirty.
        /// </summary>
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value) {
                var setter = this.GetType().GetProperty(this.KeyName());
                var val = value.ChangeTypeTo<int>();
                setter.SetValue(this, val, null);
            }
        }
        
        /// <summary>
        /// Returns an empty string when CultureCode is null, as in items made by Setup(int).
        /// </summary>
        public override string ToString() {
            // Returns an empty string when CultureCode is null, as in items made by
            // Setup(int).
            return this.CultureCode ?? string.Empty;
        }
        /// <summary>
        /// Two instances of exactly this type are equal when their keys are equal, so two unsaved
        /// items, both with key 0, compare equal. Any other object falls back to reference
        /// equality.
        /// </summary>
        public override bool Equals(object obj) {
            if(obj != null && obj.GetType() == typeof(DefinitionFieldDescription)) {
				DefinitionFieldDescription compare = (DefinitionFieldDescription)obj;
                return object.Equals(compare.KeyValue(), this.KeyValue());
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Unlike ToString, this calls ToString on CultureCode directly, so a null CultureCode
        /// throws NullReferenceException.
        /// </summary>
        public string DescriptorValue() {
			return this.CultureCode.ToString();
		}

        public string DescriptorColumn() {
            return "CultureCode";
        }
        public static string GetKeyColumn() {
            return "DefinitionFieldDescriptionId";
        }
        public static string GetDescriptorColumn() {
            return "CultureCode";
        }

        #region Foreign Keys
        /// <summary>
        /// Builds a new query on each access, filtering DefinitionField rows by this item's current
        /// DefinitionFieldId backing field.
        /// </summary>
        public IQueryable<DefinitionField> DefinitionFields {
            get {
                var repo = DefinitionField.GetRepo();
                return repo.GetAll().Where(items => items.DefinitionFieldId == this._DefinitionFieldId);
            }
        }
        #endregion
        #region Props
          
		/// <summary>
		/// Each setter stores the value, then looks up its column by exact name in tbl. If tbl has
		/// no such column, the value is kept but not marked dirty.
		/// </summary>
		public int DefinitionFieldDescriptionId 
		{
			get { return _DefinitionFieldDescriptionId; }
			set 
			{
				_DefinitionFieldDescriptionId = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "DefinitionFieldDescriptionId");
				if(col != null){
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
				}
			}
		}
		  
		public string CultureCode 
		{
			get { return _CultureCode; }
			set 
			{
				_CultureCode = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "CultureCode");
				if(col != null){
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
				}
			}
		}
		  
		public string DisplayName 
		{
			get { return _DisplayName; }
			set 
			{
				_DisplayName = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "DisplayName");
				if(col != null){
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
				}
			}
		}
		  
		public string Description 
		{
			get { return _Description; }
			set 
			{
				_Description = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "Description");
				if(col != null){
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
				}
			}
		}
		  
		public int DefinitionFieldId 
		{
			get { return _DefinitionFieldId; }
			set 
			{
				_DefinitionFieldId = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "DefinitionFieldId");
				if(col != null){
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
				}
			}
		}
		
	    #endregion
        
        #region ' Querying '
        /// <summary>
        /// In test mode returns a blank command from the provider; otherwise builds the SQL for
        /// this item's current values.
        /// </summary>
        public DbCommand GetUpdateCommand()
        {
            if (TestMode) return this._db.DataProvider.CreateCommand();
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetInsertCommand()
        {
            if (TestMode) return this._db.DataProvider.CreateCommand();
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetDeleteCommand()
        {
            if (TestMode) return this._db.DataProvider.CreateCommand();
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        #endregion
		
        #region ' Update, Save, Insert & Delete '
        
        public  void Update() {
            Update(_db.DataProvider);
        }
        
        /// <summary>
        /// The repository receives the provider given here, not necessarily this item's own
        /// database.
        /// </summary>
        public void Update(IDataProvider provider) {
            //only run the update if the dirty columns are more than 0
			if(this._dirtyColumns.Count > 0) 
				this._repo.Update(this, provider);
        }
        

        public  void Add() {
            Add(_db.DataProvider);
        }
        
        /// <summary>
        /// The value the repository returns becomes the key through SetKeyValue, which also marks
        /// the key column dirty.
        /// </summary>
        public void Add(IDataProvider provider) {
            this.SetKeyValue(this._repo.Add(this, provider));
            this._isNew = false;
        }
        
        public  void Save() {
			Save(_db.DataProvider);
		}

        /// <summary>
        /// Both branches leave _isNew false. For a loaded item with no dirty columns, Save sends
        /// nothing to the database.
        /// </summary>
        public void Save(IDataProvider provider) {
			if(this._isNew) {
                Add(provider);
            } else {
                Update(provider);
            }
			this._isNew = false;
		}
		
		
		
        /// <summary>
        /// Deletes by the current key through this instance's repository; an unsaved item has key
        /// 0.
        /// </summary>
        public void Delete(IDataProvider provider) {
			this._repo.Delete(this.KeyValue());
		}
		
		public void Delete() {
			Delete(_db.DataProvider);
		}
		
		/// <summary>
		/// Removes every row matching the expression, through the default repository.
		/// </summary>
		public static void Delete(Expression<Func<DefinitionFieldDescription, bool>> expression) {
			var repo = DefinitionFieldDescription.GetRepo();
			repo.DeleteMany(expression);
		}
        #endregion

		/// <summary>
		/// Always asks the overload to dispose the reader afterwards.
		/// </summary>
		public void Load(IDataReader rdr) {
			
			Load(rdr, true);
			
		}
		
		/// <summary>
		/// Reads at most one row. If there is no row, IsLoaded becomes false and _isNew is left as
		/// it was.
		/// </summary>
		public void Load(IDataReader rdr, bool closeReader) {
			if(rdr.Read()) {
	            try
				{							    
					rdr.Load(this);
					this._isNew = false;
					this._isLoaded = true;
						

				}catch {
					this._isLoaded = false;
					throw;
				}
			} else {
				this._isLoaded = false;
			}
			// Disposing only when closeReader is true lets callers keep reading further rows from
			// the same reader.
			if(closeReader) rdr.Dispose();
		}
		
	}
}
