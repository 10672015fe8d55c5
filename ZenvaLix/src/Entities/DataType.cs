/*
 * Active-record entity for the DataType table. Each instance tracks whether it is new or loaded
 * and which columns changed, and persists through either a shared in-memory test repository or a
 * SubSonic repository bound to a database. Static helpers get a repository from GetRepo, which
 * runs the license check on every call, and use it to query, page or delete rows. Save chooses Add
 * or Update from the new flag. Delete only sets the Deleted flag and updates the row, while
 * Destroy removes it. Property setters record changed columns against a table schema that is
 * cached statically by the first constructor that runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Repository;
using SubSonic.Schema;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities
{
    /// <summary>
    /// Table: DataType
    /// Primary Key: DataTypeId
    /// </summary>

	public class DataType: SubSonic.Schema.IActiveRecord
	{
		#region Built-in testing
        private static IList<DataType> TestItems;
        /// <summary>
        /// Shared by every instance and every static helper in test mode; it is created lazily by
        /// SetTestRepo, so items added through Setup are seen by all later calls.
        /// </summary>
        private static TestRepository<DataType> _testRepo;

        /// <summary>
        /// Set by Init when the provider's connection string equals "test", ignoring case.
        /// </summary>
        public bool TestMode;

        private IRepository<DataType> _repo;

        public void SetIsLoaded(bool isLoaded) {
            _isLoaded = isLoaded;
        }

        private static void SetTestRepo() { 
            // The null-coalescing assignment keeps an existing repository, so repeated calls do
            // not discard items already set up.
            _testRepo = _testRepo ?? new TestRepository<DataType>(new ZenvaLixDB());
        }

		/// <summary>
		/// Discards all test items by replacing the repository with a fresh, empty one.
		/// </summary>
		public static void ResetTestRepo() {
			_testRepo = null;
			SetTestRepo();
		}
		public static void Setup(List<DataType> testlist) {
			SetTestRepo();
			// Replaces the repository's item list with the caller's list object rather than
			// appending to it.
			_testRepo._items = testlist;
		}

		public static void Setup(DataType item)
		{
			SetTestRepo();
			_testRepo._items.Add(item);
		}

		/// <summary>
		/// Adds the given count of default-constructed entities; a count of zero or less adds
		/// nothing.
		/// </summary>
		public static void Setup(int testItems) {
			SetTestRepo();
		    for (int i = 0; i < testItems; i++) {
		        var item = new DataType();
                _testRepo._items.Add(item);
		    }
        }

        private bool _isNew;
        public bool IsNew() {
            return _isNew;
        }

		public void SetIsNew(bool isNew) {
			_isNew = isNew;
		}

        private bool _isLoaded;
        public bool IsLoaded() {
            return _isLoaded;
        }

        public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }
		/// <summary>
		/// Grows as setters run; each column appears at most once because setters check by name
		/// before adding.
		/// </summary>
		private List<SubSonic.Schema.IColumn> _dirtyColumns;
		public List<SubSonic.Schema.IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }

		private ZenvaLixDB _db;
		/// <summary>
		/// Static, so the schema is fetched once by the first Init and then shared by all
		/// instances; the property setters depend on it being set.
		/// </summary>
		private static SubSonic.Schema.ITable tbl;

		public DataType(string connectionString, string providerName)
		{
			// A null or empty connection string uses the shared Instance; otherwise a database is
			// built for this connection and provider.
			_db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
		}

		private void Init()
		{
		    TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<SubSonic.Schema.IColumn>();

            if (TestMode)
		    {
		        SetTestRepo();
                _repo = _testRepo;
		    }
		    else
		    {
                _repo = new SubSonic.Repository.SubSonicRepository<DataType>(_db);
		    }
			
			// Only the first instance to run Init pays for the GetTable call.
			if (tbl == null)
			{
				tbl = _repo.GetTable();
			}

			// An entity stays new until a load succeeds or Add runs, which is what makes Save
			// choose an insert.
			_isNew = true;
		}

		public DataType() {
			_db = ZenvaLixDB.Instance;
			Init();
		}

		public IList<SubSonic.Schema.IColumn> Columns {
			get { return tbl.Columns; }
		}

        /// <summary>
        /// Fills this instance from the first match. If nothing matches, the entity stays new and
        /// unloaded, so a later Save inserts it.
        /// </summary>
        public DataType(Expression<Func<DataType, bool>> expression): this()
        {
            _isLoaded = _repo.Load(this, expression);
            if (_isLoaded)
                _isNew = false;
        }
		#endregion
		#region Active Record Helpers
		/// <summary>
		/// A new database object and repository are built on every call, and nothing is cached.
		/// Test mode here comes from db.TestMode, not from the connection-string comparison used in
		/// Init.
		/// </summary>
		internal static IRepository<DataType> GetRepo(string connectionString, string providerName) {
            LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
			if (string.IsNullOrEmpty(connectionString))
				db = new ZenvaLixDB();
			else
				db = new ZenvaLixDB(connectionString, providerName);

		    IRepository<DataType> _repo;

            if (db.TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonic.Repository.SubSonicRepository<DataType>(db);
            }
			return _repo;
}

		internal static IRepository<DataType> GetRepo()
		{
			return GetRepo("","");
		}

        /// <summary>
        /// Returns null when nothing matches; otherwise it returns the first of possibly several
        /// matches, flagged loaded and not new so that Save updates it. Count and ToList each
        /// enumerate the query.
        /// </summary>
        public static DataType SingleOrDefault(Expression<Func<DataType, bool>> expression) { 
            var repo = GetRepo();
            var q = repo.Find(expression);
            DataType result = null;
            if (q.Count() > 0) {
                result = q.ToList()[0];
                result.SetIsLoaded(true);
                result.SetIsNew(false);
            }
            return result;    
        }
        public static DataType SingleOrDefault(Expression<Func<DataType, bool>> expression, string connectionString, string providerName) { 
            var repo = GetRepo(connectionString, providerName);
            var q = repo.Find(expression);
            DataType result = null;
            if (q.Count() > 0) {
                result = q.ToList()[0];
                result.SetIsLoaded(true);
                result.SetIsNew(false);
            }
            return result;    
        }

        public static bool Exists(Expression<Func<DataType, bool>> expression, string connectionString, string providerName) {
		    // Applies the predicate to the full queryable, so rows whose Deleted flag is set are
		    // also counted.
		    return All(connectionString, providerName).Any(expression);
		}
		public static bool Exists(Expression<Func<DataType, bool>> expression) {
		    return All().Any(expression);
		}
		public static IList<DataType> Find(Expression<Func<DataType, bool>> expression) {
            var repo = GetRepo();
            return repo.Find(expression).ToList();
}

		    public static IList<DataType> Find(Expression<Func<DataType, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
		}

        public static IQueryable<DataType> All(string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetAll();
        }
		
		public static IQueryable<DataType> All() {
            return GetRepo().GetAll();
        }

		public static PagedList<DataType> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}
		
		public static PagedList<DataType> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
		
		public static PagedList<DataType> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
		
		public static PagedList<DataType> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

		public string KeyName()
		{
			return "DataTypeId";
		}

		public Object KeyValue()
		{
			return this.DataTypeId;
		}

		/// <summary>
		/// Null and DBNull are ignored. Any other value is converted with ChangeTypeTo&lt;Int32&gt;
		/// and assigned through the DataTypeId property, which also marks that column dirty.
		/// </summary>
		public void SetKeyValue(Object value)
		{
		    if(value != null && value!=DBNull.Value)
			    {
					var settable = value.ChangeTypeTo<Int32>();
					this.GetType().GetProperty(this.KeyName()).SetValue(this, settable, null);
				}
		}

		public override string ToString()
		{
			return this.TypeName ?? String.Empty;
		}

		/// <summary>
		/// Two DataType objects are equal when their keys are equal, so two unsaved entities with
		/// the default key 0 compare equal. Null or other types fall back to reference equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj != null && obj.GetType() == typeof(DataType))
			{
				var compare = (DataType)obj;
				return compare.KeyValue().Equals(this.KeyValue());
			}
			return base.Equals(obj);
		}

		public string DescriptorValue()
		{
			return this.TypeName.ToString();
		}

		public string DescriptorColumn()
		{
			return "TypeName";
		}

		public static string GetKeyColumn()
		{
			return "DataTypeId";
		}

		public static string GetDescriptorColumn()
		{
			return "TypeName";
		}
		#endregion
		#region Foreign Keys
		
		/// <summary>
		/// Each read builds a new query for rows whose DataTypeId equals this entity's key. Rows
		/// flagged Deleted are included; GetDataTypeEnums filters them out.
		/// </summary>
		public IQueryable<DataTypeEnum> DataTypeEnums { 
            get	{
                var repo = DataTypeEnum.GetRepo(); 
					return repo.GetAll().Where(items => items.DataTypeId == this._DataTypeId);
					
				}
		}

		
		public IQueryable<ProductDefinitionField> ProductDefinitionFields { 
            get	{
                var repo = ProductDefinitionField.GetRepo(); 
					return repo.GetAll().Where(items => items.DataTypeId == this._DataTypeId);
					
				}
		}

		#endregion
		#region Props

		public int DataTypeId
		{
			get
			{
				return _DataTypeId;
			}
			set
			{
				_DataTypeId = value;
				// The column is recorded even if the new value equals the old one. Every setter
				// below follows this same pattern.
				var col = tbl.Columns.SingleOrDefault(x=>x.Name=="DataTypeId");
				if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
				{
					_dirtyColumns.Add(col);
				}
			}
		}
		
		public string TypeName
		{
			get
			{
				return _TypeName;
			}
			set
			{
				_TypeName = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name=="TypeName");
				if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
				{
					_dirtyColumns.Add(col);
				}
			}
		}
		
		public bool Nullable
		{
			get
			{
				return _Nullable;
			}
			set
			{
				_Nullable = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name=="Nullable");
				if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
				{
					_dirtyColumns.Add(col);
				}
			}
		}
		
		public string ValidationExpression
		{
			get
			{
				return _ValidationExpression;
			}
			set
			{
				_ValidationExpression = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name=="ValidationExpression");
				if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
				{
					_dirtyColumns.Add(col);
				}
			}
		}
		
		public bool BuiltIn
		{
			get
			{
				return _BuiltIn;
			}
			set
			{
				_BuiltIn = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name=="BuiltIn");
				if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
				{
					_dirtyColumns.Add(col);
				}
			}
		}
		
		public string DefinitionName
		{
			get
			{
				return _DefinitionName;
			}
			set
			{
				_DefinitionName = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name=="DefinitionName");
				if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
				{
					_dirtyColumns.Add(col);
				}
			}
		}
		
		public bool Deleted
		{
			get
			{
				return _Deleted;
			}
			set
			{
				_Deleted = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name=="Deleted");
				if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
				{
					_dirtyColumns.Add(col);
				}
			}
		}
		/// <summary>
		/// Writing these backing fields directly bypasses dirty tracking, so such changes are not
		/// sent by Update.
		/// </summary>
		private int _DataTypeId;
		private string _TypeName;
		private bool _Nullable;
		private string _ValidationExpression;
		private bool _BuiltIn;
		private string _DefinitionName;
		private bool _Deleted;

		#endregion
		
		/// <summary>
		/// In test mode this returns a bare command from the provider instead of one built from the
		/// entity.
		/// </summary>
		public DbCommand GetUpdateCommand()
		{
		    if (TestMode)
                return _db.DataProvider.CreateCommand();
			return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
		}

		public DbCommand GetInsertCommand()
		{
		    if (TestMode)
                return _db.DataProvider.CreateCommand();
			return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
		}

		public DbCommand GetDeleteCommand()
		{
		    if (TestMode)
                return _db.DataProvider.CreateCommand();
			return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
		}

		public void Update() {
			this.Update(_db.DataProvider);
		}

		/// <summary>
		/// Does nothing when no setter has run since construction, so a loaded entity that was
		/// never modified sends no update.
		/// </summary>
		public void Update(IDataProvider provider) {
			if (_dirtyColumns.Count > 0){
				_repo.Update(this, provider);
			}
		}

		public void Add() {
			this.Add(_db.DataProvider);
		}

		/// <summary>
		/// The repository returns the generated key, which SetKeyValue writes back into DataTypeId.
		/// </summary>
		public void Add(IDataProvider provider) {
			this.SetKeyValue(_repo.Add(this,provider));		
			_isNew = false;
		}
		
		public void Save() {
			this.Save(_db.DataProvider);
		}

		/// <summary>
		/// An entity that was never added or loaded is inserted; otherwise Update runs and skips
		/// the call when nothing is dirty. Afterwards the entity counts as not new either way.
		/// </summary>
		public void Save(IDataProvider provider) {
			//save is a bit tricky
			//if it's new - call add
			//if not new, call Update
			//if there are no changes - don't do a thing
			if (_isNew){
				Add(provider);
			}else{
				Update(provider);
			}
			_isNew = false;
		}

		/// <summary>
		/// Soft delete: the row stays in the table with Deleted set, so All and Find still return
		/// it.
		/// </summary>
		public void Delete(IDataProvider provider) {
			this.Deleted = true;
			_repo.Update(this, provider);
		}
		
		public void Delete() {
			this.Delete(_db.DataProvider);
		}

        /// <summary>
        /// Loads every match into memory, flags each one Deleted, and sends them back in one batch
        /// update through the default repository.
        /// </summary>
        public static void Delete(Expression<Func<DataType, bool>> expression)
{
			var repo = GetRepo();
			var items = repo.GetAll().Where(expression).ToList();

			items.ForEach(x => x.Deleted = true );

			repo.Update(items);
		}

		/// <summary>
		/// Hard delete by a compiled predicate rather than an expression, using a fresh default
		/// repository.
		/// </summary>
		public static void Destroy(System.Func<DataType, bool> expression)
		{
			var repo = GetRepo();
			repo.Delete(expression);
		}

		public static void Destroy(Object key)
		{ 
			var repo = GetRepo();
			repo.Delete(key);
		}

		/// <summary>
		/// The provider goes to the Delete call, while the repository itself is built from the
		/// default connection.
		/// </summary>
		public static void Destroy(Object key, IDataProvider provider)
		{ 
			var repo = GetRepo();
			repo.Delete(key, provider);
		}

		/// <summary>
		/// Uses this instance's repository and deletes by the current key.
		/// </summary>
		public void Destroy()
		{
            _repo.Delete(KeyValue());
		}
		public void Load(IDataReader rdr) {
			Load(rdr, true);
		}

		/// <summary>
		/// Only the first row is read. If mapping throws, the entity is marked not loaded, the
		/// exception is rethrown, and the dispose step is skipped. With no row, _isNew is left
		/// unchanged.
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

	    /// <summary>
	    /// The Definition type as enum. This property is just a wrapper around the DefinitionName field in the database.
	    /// Setting this property will set the DefinitionName properly in the database. The DefinitionName column will
	    /// have the name of enum.
	    /// </summary>
	    public ZenvaLix.Catalog.DataTypeDefinition Definition
	    {
	        // Enum.Parse matches the stored name case-sensitively and throws when DefinitionName
	        // is null or is not a member name of DataTypeDefinition.
	        get { return (ZenvaLix.Catalog.DataTypeDefinition) Enum.Parse(typeof (ZenvaLix.Catalog.DataTypeDefinition), DefinitionName); }
            set { DefinitionName = value.ToString(); }
	    }

	    /// <summary>
	    /// Boolean maps to the check box icon and Enum to the combo box icon. Text with TypeName
	    /// "Number" gets the number field icon, and Text with any name other than "Image" or
	    /// "Number" keeps the default text-field icon.
	    /// </summary>
	    public string GetIcon()
	    {
            string icon = "ui-text-field.png";
	        switch (Definition)
	        {
	            case ZenvaLix.Catalog.DataTypeDefinition.Boolean:
	                icon = "ui-check-box.png";
	                break;
	            case ZenvaLix.Catalog.DataTypeDefinition.Enum:
	                icon = "ui-combo-box.png";
	                break;
	            case ZenvaLix.Catalog.DataTypeDefinition.Text:
	                if (TypeName == "Image")
	                    icon = "ui-scroll-pane-image.png";
	                else if (TypeName == "Number")
	                    icon = "ui-number-field.png";
	                break;
	            default:
	                break;
	        }
	        return icon;
	    }

	    public IQueryable<DataTypeEnum> GetDataTypeEnums()
	    {
            // Narrows the foreign-key query to rows whose Deleted flag is false.
            return DataTypeEnums.Where(x => !x.Deleted);
	    }

	    public bool RequiredValidationEnabled
	    {
	        // For example, a Text type with Nullable false requires a value, while the same type
	        // with Nullable true, or any non-Text type, does not.
	        get { return Definition == ZenvaLix.Catalog.DataTypeDefinition.Text && !Nullable; }
	    }

	    public bool RegexValidationEnabled
	    {
            // Only Text types that have a non-empty ValidationExpression enable pattern checking.
            get { return Definition == ZenvaLix.Catalog.DataTypeDefinition.Text && !String.IsNullOrEmpty(ValidationExpression); }
	    }
	}
}
