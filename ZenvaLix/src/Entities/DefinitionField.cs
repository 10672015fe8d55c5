/*
 * Wraps rows of the zenvaLix_DefinitionField table as ActiveRecord objects built on SubSonic
 * repositories. Each constructor picks a database, then Init chooses either the shared test
 * repository or a SubSonicRepository and caches the table schema in a static field. Property
 * setters record which columns changed, and Update relies on that record. Static members get a
 * fresh repository from GetRepo, which runs the license check first, and use it to query, page,
 * soft-delete or remove rows. Delete only sets the Deleted flag and saves it, while Destroy
 * removes rows by key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;

using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Xml.Serialization;
using SubSonic;
using SubSonic.Extensions;
using SubSonic.Repository;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Query;

using ZenvaLix.Licensing;

namespace ZenvaLix.Entities{
	/// <summary>
	/// An ActiveRecord class which wraps the DefinitionField table.
	/// </summary>
	[SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_DefinitionField")]
	public class DefinitionField : IActiveRecord {
		
		#region Built-in testing
		/// <summary>
		/// Shared by every instance and every static call that runs in test mode, so items added
		/// through Setup are visible to all of them until ResetTestRepo replaces it.
		/// </summary>
		static TestRepository<DefinitionField> _testRepo;
		
		static void SetTestRepo()
		{
			// Creates the repository only once; later calls keep the existing one and its items.
			_testRepo = _testRepo ?? new TestRepository<DefinitionField>(new ZenvaLixDB());
		}
		
		public static void ResetTestRepo()
		{
			_testRepo = null;
			SetTestRepo();
		}
		
		public static void Setup(List<DefinitionField> testlist)
		{
			SetTestRepo();
			// Replaces the whole item list rather than appending, unlike the other Setup
			// overloads.
			_testRepo._items = testlist;
		}
		
		public static void Setup(DefinitionField item)
		{
			SetTestRepo();
			_testRepo._items.Add(item);
		}
		
		public static void Setup(int testItems)
		{
			SetTestRepo();
			// Adds blank entities, so each has DefinitionFieldId 0 and null Name.
			for (int i = 0; i < testItems; i++)
			{
				DefinitionField item = new DefinitionField();
				_testRepo._items.Add(item);
			}
		}
		
		/// <summary>
		/// Set by Init when the connection string is "test" in any letter case; it routes
		/// persistence to the test repository and makes the command builders return empty commands.
		/// </summary>
		public bool TestMode = false;
		#endregion
		
		IRepository<DefinitionField> _repo;
		/// <summary>
		/// Static schema cache filled from whichever instance's repository runs Init first, then
		/// reused by all later instances for Columns and MarkDirty.
		/// </summary>
		static ITable tbl;
		bool _isNew;
		bool _isLoaded;
		/// <summary>
		/// Created in Init, so it is non-null after any constructor; it holds each changed column
		/// once.
		/// </summary>
		List<IColumn> _dirtyColumns;
		ZenvaLixDB _db;
		
		public bool IsNew()
		{
			return _isNew;
		}
		
		public void SetIsNew(bool isNew)
		{
			_isNew = isNew;
		}
		
		public bool IsLoaded()
		{
			return _isLoaded;
		}
		
		public void SetIsLoaded(bool isLoaded)
		{
			_isLoaded = isLoaded;
		}
		
		public bool IsDirty()
		{
			return _dirtyColumns.Count > 0;
		}
		
		public List<IColumn> GetDirtyColumns()
		{
			return _dirtyColumns;
		}
		
		#region .ctors and Default Settings
		
		public DefinitionField(string connectionString, string providerName)
		{
			// A null or empty connection string falls back to the shared ZenvaLixDB.Instance, and
			// providerName is then ignored.
			_db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
		}
		
		void Init()
		{
			TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
			_dirtyColumns = new List<IColumn>();
			if (TestMode)
			{
				SetTestRepo();
				_repo = _testRepo;
			}
			else
			{
				_repo = new SubSonicRepository<DefinitionField>(_db);
			}
			if (tbl == null)
			{
				tbl = _repo.GetTable();
			}
			// Every constructed instance starts as new, so Save inserts it unless Load or Add
			// clears this flag.
			_isNew = true;
		}
		
		public DefinitionField()
		{
			_db = ZenvaLixDB.Instance;
			Init();
		}
		
		public DefinitionField(Expression<Func<DefinitionField, bool>> expression) : this()
		{
			// Runs after this() has chosen the repository; the flag reports whether the repository
			// found a matching row.
			_isLoaded = _repo.Load(this, expression);
		}
		
		#endregion
		
		public IList<IColumn> Columns
		{
			get { return tbl.Columns; }
		}
		
		#region Repository access
		
		internal static IRepository<DefinitionField> GetRepo(string connectionString, string providerName)
		{
			// Runs before any repository is built, so every static query, page, delete and destroy
			// passes through it.
			LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
			if (String.IsNullOrEmpty(connectionString))
			{
				// Unlike the instance constructor, an empty connection string here creates a new
				// ZenvaLixDB rather than using ZenvaLixDB.Instance.
				db = new ZenvaLixDB();
			}
			else
			{
				db = new ZenvaLixDB(connectionString, providerName);
			}
			IRepository<DefinitionField> repo;
			if (db.TestMode)
			{
				SetTestRepo();
				repo = _testRepo;
			}
			else
			{
				repo = new SubSonicRepository<DefinitionField>(db);
			}
			return repo;
		}
		
		internal static IRepository<DefinitionField> GetRepo()
		{
			return GetRepo("", "");
		}
		
		public static DefinitionField SingleOrDefault(Expression<Func<DefinitionField, bool>> expression)
		{
			IRepository<DefinitionField> repo = GetRepo();
			IQueryable<DefinitionField> results = repo.Find(expression);
			DefinitionField single = null;
			// Count runs the query once and ToList runs it again; several matches return the
			// first, and none returns null.
			if (results.Count() > 0)
			{
				single = results.ToList()[0];
				single.SetIsLoaded(true);
			}
			return single;
		}
		
		public static DefinitionField SingleOrDefault(Expression<Func<DefinitionField, bool>> expression, string connectionString, string providerName)
		{
			IRepository<DefinitionField> repo = GetRepo(connectionString, providerName);
			IQueryable<DefinitionField> results = repo.Find(expression);
			DefinitionField single = null;
			if (results.Count() > 0)
			{
				single = results.ToList()[0];
				single.SetIsLoaded(true);
			}
			return single;
		}
		
		public static bool Exists(Expression<Func<DefinitionField, bool>> expression, string connectionString, string providerName)
		{
			// Loads no rows itself: Any applies the expression to the All query.
			return All(connectionString, providerName).Any(expression);
		}
		
		public static bool Exists(Expression<Func<DefinitionField, bool>> expression)
		{
			return All().Any(expression);
		}
		
		public static IList<DefinitionField> Find(Expression<Func<DefinitionField, bool>> expression)
		{
			IRepository<DefinitionField> repo = GetRepo();
			return repo.Find(expression).ToList();
		}
		
		public static IList<DefinitionField> Find(Expression<Func<DefinitionField, bool>> expression, string connectionString, string providerName)
		{
			IRepository<DefinitionField> repo = GetRepo(connectionString, providerName);
			return repo.Find(expression).ToList();
		}
		
		public static IQueryable<DefinitionField> All(string connectionString, string providerName)
		{
			return GetRepo(connectionString, providerName).GetAll();
		}
		
		public static IQueryable<DefinitionField> All()
		{
			return GetRepo().GetAll();
		}
		
		public static PagedList<DefinitionField> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
		{
			return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}
		
		public static PagedList<DefinitionField> GetPaged(string sortBy, int pageIndex, int pageSize)
		{
			return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
		}
		
		public static PagedList<DefinitionField> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
		{
			return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
		
		public static PagedList<DefinitionField> GetPaged(int pageIndex, int pageSize)
		{
			return GetRepo().GetPaged(pageIndex, pageSize);
		}
		
		#endregion
		
		#region Key and descriptor
		
		public string KeyName()
		{
			return "DefinitionFieldId";
		}
		
		public object KeyValue()
		{
			return this.DefinitionFieldId;
		}
		
		public void SetKeyValue(object value)
		{
			if (value != null && value != DBNull.Value)
			{
				// The repository may return the new key as another numeric type, so it is
				// converted to int before being set through the property named by KeyName.
				object settable = value.ChangeTypeTo<int>();
				// Going through the property setter also marks DefinitionFieldId dirty.
				this.GetType().GetProperty(this.KeyName()).SetValue(this, settable, null);
			}
		}
		
		public override string ToString()
		{
			return this.Name ?? String.Empty;
		}
		
		public override bool Equals(object obj)
		{
			// Only an exact DefinitionField compares by key, so two unsaved items both with id 0
			// count as equal; any other object falls back to reference equality.
			if (obj != null && obj.GetType() == typeof(DefinitionField))
			{
				DefinitionField compare = (DefinitionField)obj;
				return compare.KeyValue().Equals(this.KeyValue());
			}
			return base.Equals(obj);
		}
		
		public string DescriptorValue()
		{
			return this.Name.ToString();
		}
		
		public string DescriptorColumn()
		{
			return "Name";
		}
		
		public static string GetKeyColumn()
		{
			return "DefinitionFieldId";
		}
		
		public static string GetDescriptorColumn()
		{
			return "Name";
		}
		
		#endregion
		
		#region Foreign Keys
		
		public IQueryable<CategoryProperty> CategoryProperties
		{
			get
			{
				IRepository<CategoryProperty> repo = CategoryProperty.GetRepo();
				// The query captures this instance, so the key value is read when the query is
				// enumerated, not when the property is read.
				return from items in repo.GetAll()
				       where items.DefinitionFieldId == _DefinitionFieldId
				       select items;
			}
		}
		
		public IQueryable<DefinitionFieldDescription> DefinitionFieldDescriptions
		{
			get
			{
				IRepository<DefinitionFieldDescription> repo = DefinitionFieldDescription.GetRepo();
				return from items in repo.GetAll()
				       where items.DefinitionFieldId == _DefinitionFieldId
				       select items;
			}
		}
		
		public IQueryable<Definition> Definitions
		{
			get
			{
				IRepository<Definition> repo = Definition.GetRepo();
				// Matches on this row's DefinitionId, so it yields the parent definition rows
				// rather than children.
				return from items in repo.GetAll()
				       where items.DefinitionId == _DefinitionId
				       select items;
			}
		}
		
		public IQueryable<DataType> DataTypes
		{
			get
			{
				IRepository<DataType> repo = DataType.GetRepo();
				return from items in repo.GetAll()
				       where items.DataTypeId == _DataTypeId
				       select items;
			}
		}
		
		#endregion
		
		#region Props
		
		void MarkDirty(string columnName)
		{
			// Names not found in the cached schema are ignored, and a column already recorded is
			// not added twice.
			IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == columnName);
			if (col != null)
			{
				if (!_dirtyColumns.Any(x => x.Name == col.Name))
				{
					_dirtyColumns.Add(col);
				}
			}
		}
		
		int _DefinitionFieldId;
		public int DefinitionFieldId 
		{
		  get { return _DefinitionFieldId; }
		  set { _DefinitionFieldId = value; MarkDirty("DefinitionFieldId"); }
		}
		
		int _DataTypeId;
		public int DataTypeId 
		{
		  get { return _DataTypeId; }
		  set { _DataTypeId = value; MarkDirty("DataTypeId"); }
		}
		
		int _DefinitionId;
		public int DefinitionId 
		{
		  get { return _DefinitionId; }
		  set { _DefinitionId = value; MarkDirty("DefinitionId"); }
		}
		
		string _Name;
		public string Name 
		{
		  get { return _Name; }
		  set { _Name = value; MarkDirty("Name"); }
		}
		
		bool _DisplayOnSite;
		public bool DisplayOnSite 
		{
		  get { return _DisplayOnSite; }
		  set { _DisplayOnSite = value; MarkDirty("DisplayOnSite"); }
		}
		
		bool _Multilingual;
		public bool Multilingual 
		{
		  get { return _Multilingual; }
		  set { _Multilingual = value; MarkDirty("Multilingual"); }
		}
		
		bool _RenderInEditor;
		public bool RenderInEditor 
		{
		  get { return _RenderInEditor; }
		  set { _RenderInEditor = value; MarkDirty("RenderInEditor"); }
		}
		
		bool _Searchable;
		public bool Searchable 
		{
		  get { return _Searchable; }
		  set { _Searchable = value; MarkDirty("Searchable"); }
		}
		
		int _SortOrder;
		public int SortOrder 
		{
		  get { return _SortOrder; }
		  set { _SortOrder = value; MarkDirty("SortOrder"); }
		}
		
		bool _Deleted;
		public bool Deleted 
		{
		  get { return _Deleted; }
		  set { _Deleted = value; MarkDirty("Deleted"); }
		}
		
		#endregion
		
		#region Commands
		
		public DbCommand GetUpdateCommand()
		{
			if (TestMode)
				return _db.DataProvider.CreateCommand();
			// Builds the SQL from this object's current values through the database's provider.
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
		
		#endregion
		
		#region Persistence
		
		public void Update()
		{
			Update(_db.DataProvider);
		}
		
		public void Update(IDataProvider provider)
		{
			// With no recorded changes no repository call is made, so setting no property leaves
			// the row untouched.
			if (this._dirtyColumns.Count > 0)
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
			object key = _repo.Add(this, provider);
			// Writes the key returned by the repository back onto the entity; a null or DBNull key
			// leaves DefinitionFieldId unchanged.
			this.SetKeyValue(key);
			_isNew = false;
		}
		
		public void Save()
		{
			Save(_db.DataProvider);
		}
		
		public void Save(IDataProvider provider)
		{
			// Chooses insert or update from the new flag; for example, an object built with the
			// plain constructor and saved twice is inserted first and then updated.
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
			// A soft delete: the row stays in the table with Deleted set, and it calls the
			// repository directly, skipping Update's dirty-column check.
			this.Deleted = true;
			_repo.Update(this, provider);
		}
		
		public void Delete()
		{
			Delete(_db.DataProvider);
		}
		
		public static void Delete(Expression<Func<DefinitionField, bool>> expression)
		{
			IRepository<DefinitionField> repo = GetRepo();
			List<DefinitionField> items = repo.GetAll().Where(expression).ToList();
			// Flags every match and then sends them to the repository in one Update call.
			items.ForEach(x => x.Deleted = true);
			repo.Update(items);
		}
		
		public static void Destroy(Func<DefinitionField, bool> expression)
		{
			IRepository<DefinitionField> repo = GetRepo();
			// Because the filter is a Func rather than an Expression, Where runs in memory over
			// every row from GetAll, then each match is deleted by key one at a time.
			repo.GetAll().Where(expression).ToList().ForEach(x => repo.Delete(x.KeyValue()));
		}
		
		public static void Destroy(object key)
		{
			IRepository<DefinitionField> repo = GetRepo();
			repo.Delete(key);
		}
		
		public static void Destroy(object key, IDataProvider provider)
		{
			IRepository<DefinitionField> repo = GetRepo();
			repo.Delete(key, provider);
		}
		
		public void Destroy()
		{
			_repo.Delete(KeyValue());
		}
		
		public void Load(IDataReader rdr)
		{
			Load(rdr, true);
		}
		
		public void Load(IDataReader rdr, bool closeReader)
		{
			// Reads only the first row; an empty reader leaves the object not loaded and does not
			// change its new flag.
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
					// The exception propagates before the dispose step below, so the reader is not
					// disposed on this path.
					throw;
				}
			}
			else
			{
				_isLoaded = false;
			}
			
			if (closeReader)
				rdr.Dispose();
		}
		
		#endregion
	}
}
