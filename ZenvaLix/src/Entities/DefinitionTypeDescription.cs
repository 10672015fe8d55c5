/*
 * Defines an active-record entity for one row of the DefinitionTypeDescription table, with static
 * finders, paging and deletes, plus instance methods that save, update and delete a single row.
 * Every operation goes through an IRepository, which is either a SubSonicRepository over a
 * ZenvaLixDB or, in test mode, one in-memory TestRepository shared by the whole class. Property
 * setters record changed columns in a per-instance list, and Update sends a change only when that
 * list is non-empty. The static column table tbl is filled by the first constructor that runs, so
 * a setter can only be used after some instance has been constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Linq.Expressions;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Repository;
using System.Reflection;
namespace ZenvaLix.Entities{
	/// <summary>
	/// Table: DefinitionTypeDescription
	/// Primary Key: DefinitionTypeDescriptionId
	/// </summary>

    [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_DefinitionTypeDescription")]
    public class DefinitionTypeDescription : IActiveRecord
    {
        /// <summary>
        /// The test repository and the column table are static, so all instances and every static
        /// finder in test mode share the same item list and column set.
        /// </summary>
        private static IList<DefinitionTypeDescription> TestItems;
        private static TestRepository<DefinitionTypeDescription> _testRepo;
        public bool TestMode = false;
        IRepository<DefinitionTypeDescription> _repo;
        static ITable tbl;
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Columns assigned since construction, each at most once, matched by column name. Update
        /// checks this list to decide whether to send anything.
        /// </summary>
        List<IColumn> _dirtyColumns;
        public void SetIsLoaded(bool isLoaded)
        {
            this._isLoaded = isLoaded;
        }
	    ZenvaLixDB _db;
		int _DefinitionTypeDescriptionId=default(int);
		int _DefinitionTypeId=default(int);
		string _DisplayName=default(string);
		string _Description=default(string);
		string _CultureCode=default(string);
		
		/// <summary>
		/// Creates the shared test repository only on first use, so later calls keep the items
		/// already registered.
		/// </summary>
		private static void SetTestRepo(){
	         _testRepo = _testRepo ?? new TestRepository<DefinitionTypeDescription>(new ZenvaLixDB());
		}
		/// <summary>
		/// Drops the shared test items by forcing SetTestRepo to build a fresh, empty repository.
		/// </summary>
		public static void ResetTestRepo(){
		    _testRepo = null;
		    SetTestRepo();
		}
		/// <summary>
		/// Replaces the shared item list with the caller's list itself, so later changes to that
		/// list show up in the repository.
		/// </summary>
		public static void Setup(List<DefinitionTypeDescription> testlist){
		    SetTestRepo();
		    _testRepo._items = testlist;
		}
		
		public static void Setup(DefinitionTypeDescription item) {
			SetTestRepo();
		    _testRepo._items.Add(item);
		}
		/// <summary>
		/// Adds the given number of default-valued records; for example, Setup(3) appends three
		/// blank items, and zero or a negative count adds none.
		/// </summary>
		public static void Setup(int testItems){
		    SetTestRepo();
			for(int i = 0; i < testItems; i++){
			    DefinitionTypeDescription item = new DefinitionTypeDescription();
				
			    _testRepo._items.Add(item);
		    }
		}
		
		public bool IsNew()
        {
			return _isNew;
        }
        public void SetIsNew(bool isNew)
        {
            _isNew = isNew;
        }
		
		public bool IsLoaded(){
		    return _isLoaded;
		}
		public bool IsDirty(){
			return this._dirtyColumns.Count > 0;
		}
		
		public List<IColumn> GetDirtyColumns(){
			return this._dirtyColumns;
		}
		
	    public DefinitionTypeDescription(string connectionString, string providerName) {
		    // An empty or null connection string falls back to the shared ZenvaLixDB.Instance, and
		    // providerName is then ignored.
		    _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
		    Init();
        }
		
		public DefinitionTypeDescription(){
		    _db = ZenvaLixDB.Instance;
			Init();
		}
		
        /// <summary>
        /// Must run in every constructor, because it creates the dirty-column list and selects the
        /// repository that the other instance methods use.
        /// </summary>
        void Init() {
            // Test mode is chosen only when the whole connection string is "test" in any letter
            // case, for example "TEST".
            this.TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            this._dirtyColumns = new List<IColumn>();

            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonicRepository<DefinitionTypeDescription>(_db);
            }

			// Only the first instance fills tbl, and later instances reuse that table even if they
			// point at another database.
			if(tbl == null){
		        tbl = _repo.GetTable();
		    }

            _isNew = true;
        }	
		
		
		
		public IList<IColumn> Columns{
		    get{
		        return tbl.Columns;
		    }
		}		
		
		/// <summary>
		/// Runs the parameterless constructor first so that _repo exists, then fills this instance
		/// from the first match; _isLoaded reports whether a row was found.
		/// </summary>
		public DefinitionTypeDescription(Expression<Func<DefinitionTypeDescription, bool>> expression) : this()
		{
		    _isLoaded = _repo.Load(this, expression);
		}	
		
		
		
		
        /// <summary>
        /// Builds a new ZenvaLixDB for each call, so static finders do not use the shared Instance.
        /// The licensing call runs before any database object is created. Test mode here is read
        /// from the database object rather than from the connection-string comparison in Init.
        /// </summary>
        internal static IRepository<DefinitionTypeDescription> GetRepo(string connectionString, string providerName) {
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB _db;
            if (string.IsNullOrEmpty(connectionString))
                _db = new ZenvaLixDB();
			else
                _db = new ZenvaLixDB(connectionString, providerName);

            IRepository<DefinitionTypeDescription> _repo;
            if (_db.TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonicRepository<DefinitionTypeDescription>(_db);
            }

            return _repo;
        }
        internal static IRepository<DefinitionTypeDescription> GetRepo() {
        	return GetRepo("","");
        }
        /// <summary>
        /// Returns null when nothing matches; otherwise returns the first match, marked as loaded
        /// and not new so that Save will update it rather than insert it.
        /// </summary>
        public static DefinitionTypeDescription SingleOrDefault(Expression<Func<DefinitionTypeDescription, bool>> expression) {
		    IRepository<DefinitionTypeDescription> _repo = GetRepo();
		    var results = _repo.Find(expression);
		    DefinitionTypeDescription single = null;
		    if(results.Count() > 0){
			    single = results.ToList()[0];
				single.SetIsLoaded(true);
				single.SetIsNew(false);
			}
			return single;	
        }
        
        public static DefinitionTypeDescription SingleOrDefault(Expression<Func<DefinitionTypeDescription, bool>> expression, string connectionString, string providerName){
            IRepository<DefinitionTypeDescription> _repo = GetRepo(connectionString, providerName);
		    var results = _repo.Find(expression);
		    DefinitionTypeDescription single = null;
		    if(results.Count() > 0){
			    single = results.ToList()[0];
				single.SetIsLoaded(true);
				single.SetIsNew(false);
			}
			return single;	
        }
        /// <summary>
        /// Composes the predicate onto the full queryable, so the repository evaluates Any without
        /// loading all rows first.
        /// </summary>
        public static bool Exists(Expression<Func<DefinitionTypeDescription, bool>> expression, string connectionString, string providerName){
            return All(connectionString, providerName).Any(expression);
		}
		public static bool Exists(Expression<Func<DefinitionTypeDescription, bool>> expression)
        {
            return All().Any(expression);
		}
		
		/// <summary>
		/// ToList runs the query at once, so the returned list does not change when the data
		/// changes later.
		/// </summary>
		public static IList<DefinitionTypeDescription> Find(Expression<Func<DefinitionTypeDescription, bool>> expression) {
			IRepository<DefinitionTypeDescription> _repo = GetRepo();
            return _repo.Find(expression).ToList();
        }
        public static IList<DefinitionTypeDescription> Find(Expression<Func<DefinitionTypeDescription, bool>> expression, string connectionString, string providerName) {
			IRepository<DefinitionTypeDescription> _repo = GetRepo(connectionString, providerName);
            return _repo.Find(expression).ToList();
        }
		
		/// <summary>
		/// Returns a queryable that has not run yet; each enumeration runs it again.
		/// </summary>
		public static IQueryable<DefinitionTypeDescription> All(string connectionString, string providerName) {
		    return GetRepo(connectionString, providerName).GetAll();
        }
		
        public static IQueryable<DefinitionTypeDescription> All()
        {
            return GetRepo().GetAll();
        }
		
		
		//count is left off, 'cause we have a running count for Pagesize on the PagedList object
		
		public static PagedList<DefinitionTypeDescription> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
        {
			    // sortBy and pageIndex are passed to the repository unchanged; how they are
			    // interpreted depends on the repository's GetPaged.
			    return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<DefinitionTypeDescription> GetPaged(string sortBy, int pageIndex, int pageSize)
        {
		    return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<DefinitionTypeDescription> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
        {
			    return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<DefinitionTypeDescription> GetPaged(int pageIndex, int pageSize)
        {
		    return GetRepo().GetPaged(pageIndex, pageSize);
        }

		public string KeyName()
        {
            return "DefinitionTypeDescriptionId";
        }
        public object KeyValue()
        {
            return this.DefinitionTypeDescriptionId;
        }
        /// <summary>
        /// Ignores null and DBNull, for example when an insert returns no key. Otherwise it
        /// converts the value to Int32 and assigns it by reflection to the property named by
        /// KeyName, so KeyName must stay equal to that property's name.
        /// </summary>
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value)
            {
                var setter = this.GetType().GetProperty(this.KeyName());
                var val = Objects.ChangeTypeTo<Int32>(value);
                setter.SetValue(this, val, null);
            }
        }
        /// <summary>
        /// Gives an empty string when DisplayName is null.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName ?? String.Empty;
        }

        /// <summary>
        /// Two records are equal when their keys match, so all unsaved records with key 0 compare
        /// equal. GetHashCode is not overridden to match. A null argument is not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj.GetType() == typeof (DefinitionTypeDescription))
            {
                var item = (DefinitionTypeDescription)obj;
                // object.Equals on the boxed keys compares their values, so two instances with key
                // 42 are equal.
                return object.Equals(item.KeyValue(), this.KeyValue());
            }
            return base.Equals(obj);
        }
        
        public string DescriptorValue()
        {
            return this.DisplayName.ToString();
        }

        public string DescriptorColumn()
        {
            return "DisplayName";
        }
        public static string GetKeyColumn()
        {
            return "DefinitionTypeDescriptionId";
        }
        public static string GetDescriptorColumn()
        {
            return "DisplayName";
        }

		/// <summary>
		/// Filters DefinitionType rows by this record's DefinitionTypeId. The query is built again
		/// on each access and uses the field value at the time it is enumerated.
		/// </summary>
		public IQueryable<DefinitionType> DefinitionTypes{
            get
            {
				IRepository<DefinitionType> repo = DefinitionType.GetRepo();
                return repo.GetAll().Where(items => items.DefinitionTypeId == this._DefinitionTypeId);
            }
        }
		
		    
	    public int DefinitionTypeDescriptionId 
	    {
		    get
		    {
			    return this._DefinitionTypeDescriptionId;
		    }
		    // Any assignment marks the column dirty, even one that leaves the value unchanged;
		    // assigning twice still adds the column only once.
		    set
		    {
			    this._DefinitionTypeDescriptionId = value;
				// Depends on tbl having been set by a constructor; a column name that is not in
				// the table is simply not tracked.
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "DefinitionTypeDescriptionId");
				if(col != null){
				    if (!_dirtyColumns.Any(x => x.Name == col.Name)){
				        _dirtyColumns.Add(col);
                    }
				}
		    }
	    }
	    
	    public int DefinitionTypeId 
	    {
		    get
		    {
			    return this._DefinitionTypeId;
		    }
		    set
		    {
			    this._DefinitionTypeId = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "DefinitionTypeId");
				if(col != null){
				    if (!_dirtyColumns.Any(x => x.Name == col.Name)){
				        _dirtyColumns.Add(col);
                    }
				}
		    }
	    }
	    
	    public string DisplayName 
	    {
		    get
		    {
			    return this._DisplayName;
		    }
		    set
		    {
			    this._DisplayName = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "DisplayName");
				if(col != null){
				    if (!_dirtyColumns.Any(x => x.Name == col.Name)){
				        _dirtyColumns.Add(col);
                    }
				}
		    }
	    }
	    
	    public string Description 
	    {
		    get
		    {
			    return this._Description;
		    }
		    set
		    {
			    this._Description = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Description");
				if(col != null){
				    if (!_dirtyColumns.Any(x => x.Name == col.Name)){
				        _dirtyColumns.Add(col);
                    }
				}
		    }
	    }
	    
	    public string CultureCode 
	    {
		    get
		    {
			    return this._CultureCode;
		    }
		    set
		    {
			    this._CultureCode = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "CultureCode");
				if(col != null){
				    if (!_dirtyColumns.Any(x => x.Name == col.Name)){
				        _dirtyColumns.Add(col);
                    }
				}
		    }
	    }
	    
	    
        /// <summary>
        /// In test mode each of these methods returns an empty command from the provider and builds
        /// no SQL.
        /// </summary>
        public DbCommand GetUpdateCommand()
        {
            if (TestMode) return _db.DataProvider.CreateCommand();
            return this.ToUpdateQuery<DefinitionTypeDescription>(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetInsertCommand()
        {
            if (TestMode) return _db.DataProvider.CreateCommand();
			return this.ToInsertQuery<DefinitionTypeDescription>(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetDeleteCommand()
        {
            if (TestMode) return _db.DataProvider.CreateCommand();
            return this.ToDeleteQuery<DefinitionTypeDescription>(_db.Provider).GetCommand().ToDbCommand();
        }
        
		
		public void Update()
        {
            this.Update(_db.DataProvider);
        }
        /// <summary>
        /// Does nothing when no column has been assigned, so an unchanged loaded record causes no
        /// database call.
        /// </summary>
        public void Update(IDataProvider provider)
        {	
		
		    if (_dirtyColumns.Count > 0 ){
			    _repo.Update(this, provider);
			}
				
        }
		
		public void Add()
        {
            this.Add(_db.DataProvider);
        }
        /// <summary>
        /// The repository's return value is taken as the new key, so after Add the record carries
        /// its database-assigned id and Save will update it from then on.
        /// </summary>
        public void Add(IDataProvider provider)
        {	
		
			this.SetKeyValue(_repo.Add(this, provider));
			_isNew = false;
				
        }

		public void Save(){
			this.Save(_db.DataProvider);
		}
		
		/// <summary>
		/// Inserts or updates depending on _isNew; for example, a record from SingleOrDefault has
		/// _isNew false and is updated. A second Save after an insert goes to Update.
		/// </summary>
		public void Save(IDataProvider provider){
			if (_isNew) {
				this.Add(provider);
			} else {
				this.Update(provider);
			}
				_isNew = false;
		}

		/// <summary>
		/// Deletes by key value alone, through the repository chosen at construction.
		/// </summary>
		public void Delete(IDataProvider provider) {
		_repo.Delete(this.KeyValue());
		}
		public void Delete()
        {
            this.Delete(_db.DataProvider);
        }
		
		/// <summary>
		/// Removes every row that matches, through a repository taken from GetRepo, not from an
		/// instance.
		/// </summary>
		public static void Delete(Expression<Func<DefinitionTypeDescription, bool>> expression) {
		IRepository<DefinitionTypeDescription> _repo = GetRepo();
		    _repo.DeleteMany(expression);
		}

        /// <summary>
        /// Loads a DefinitionTypeDescription object from an IDataReader
        /// </summary>
        /// <param name="rdr">IDataReader</param>
        public void Load(IDataReader rdr)
        {
            Load(rdr, true);
        }

		/// <summary>
		/// Loads a DefinitionTypeDescription object from an IDataReader
		/// </summary>
        /// <param name="rdr">IDataReader</param>
		/// <param name="closeReader">Close the IDataReader after Load?</param>
        public void Load(IDataReader rdr, bool closeReader)
        {
            if (rdr.Read())
            {
                try
                {
                    rdr.Load(this);
                    this._isNew = false;
	                this._isLoaded = true;
                }
                catch
                {
	                this._isLoaded = false;
                    throw;
                }
            }
            else
            {
               this._isLoaded = false;	
            }

            if (closeReader)
                rdr.Dispose();
        }
	}
}
