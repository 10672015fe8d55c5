/*
 * Maps one row of the DataTypeEnum table to an active-record object that can query, insert,
 * update, soft-delete and destroy rows through a SubSonic repository. Each instance picks its
 * repository in Init: a shared static test repository when its connection string is "test",
 * otherwise a SubSonicRepository over its ZenvaLixDB. Static query and delete methods build a
 * fresh repository on every call through GetRepo. Column setters record changed columns in a dirty
 * list that Update checks. They look columns up in a schema cached once, from the first
 * constructed instance's repository, and shared by all later ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SubSonic.Extensions;
namespace ZenvaLix.Entities{
    public class DataTypeEnum:SubSonic.Schema.IActiveRecord
    {
        /// <summary>
        /// Set in Init when the database connection string equals "test", ignoring case. It
        /// switches the repository to the shared test repository and makes the Get*Command methods
        /// return blank commands.
        /// </summary>
        public bool TestMode;
		
        private static  IList<DataTypeEnum> TestItems;
        /// <summary>
        /// Shared by every instance and every static call in test mode, so items added through
        /// Setup are visible to all of them until ResetTestRepo replaces it.
        /// </summary>
        private static SubSonic.Repository.TestRepository<DataTypeEnum> _testRepo;

        private SubSonic.Repository.IRepository<DataTypeEnum> _repo;
        /// <summary>
        /// Filled once from the first repository Init sees, then reused by all instances, including
        /// ones bound to other connections; every column setter looks up its column here.
        /// </summary>
        private static SubSonic.Schema.ITable tbl;
        bool _isNew;
        bool _isLoaded;

        //If for whatever reason we have to set our object to the Loaded state. Handing dirty checking.
        public void SetIsLoaded(bool isLoaded){
            _isLoaded = isLoaded;
        }

        static void SetTestRepo(){
            // Creates the test repository only when none exists, so repeated calls keep the same
            // items.
            _testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<DataTypeEnum>(new ZenvaLixDB());
        }

        public static void ResetTestRepo() {
            // Clearing the field first forces SetTestRepo to build a fresh repository, dropping
            // all items added earlier.
            _testRepo = null;
            SetTestRepo();
        }

        public static void Setup(List<DataTypeEnum> testlist){
            SetTestRepo();
            // Assigns the caller's list reference itself, so later changes to that list show up in
            // the repository.
            _testRepo._items = testlist;
        }

        public static void Setup(DataTypeEnum item){
            SetTestRepo();
            // Appends to the current items without clearing them.
            _testRepo._items.Add(item);
        }

        public static void Setup(int testItems){
            SetTestRepo();
            for (var i = 0; i < testItems; i++){
                // Adds blank records with default column values; their keys are all 0, so any two
                // of them compare equal under Equals.
                var itm = new DataTypeEnum();
                _testRepo._items.Add(itm);
            }
        }

        /// <summary>
        /// Columns changed through the property setters, each at most once; Update writes only when
        /// this list is non-empty.
        /// </summary>
        List<SubSonic.Schema.IColumn> _dirtyColumns;

        /// <summary>
        /// Indicates whether the object is "new"
        /// </summary>
        public bool IsNew() { return _isNew; }
		/// <summary>
        /// Force an explicit set for the "New" flag on the record
        /// </summary>
        public void SetIsNew(bool isNew) { _isNew=isNew; }

        /// <summary>
        /// Indicates whether the object has been "loaded"
        /// </summary>
        public bool IsLoaded() { return _isLoaded; }

        /// <summary>
        /// Indicates whether the object has had any columns altered
        /// </summary>
        public bool IsDirty() { return _dirtyColumns.Count > 0; }
        public List<SubSonic.Schema.IColumn> GetDirtyColumns(){ return _dirtyColumns; }

        public DataTypeEnum(string connectionString, string providerName){
            // A null or empty connection string falls back to the shared ZenvaLixDB.Instance;
            // anything else gets its own context with the given provider.
            _db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName); 
            Init();
       }


        void Init(){
            TestMode = _db.DataProvider.ConnectionString.Equals("test", System.StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<SubSonic.Schema.IColumn>();

            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonic.Repository.SubSonicRepository<DataTypeEnum>(_db);
            }

            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            // Every freshly constructed record starts as new, so Save inserts it until Add, Load
            // or Save clears the flag.
            _isNew = true;
        }

        public DataTypeEnum(){
            _db = ZenvaLixDB.Instance;
            //fire up the table - don't care about setting values at this point
            Init();
        }

        public System.Collections.Generic.IList<SubSonic.Schema.IColumn> Columns { get { return tbl.Columns; } }

        /// <summary>
        /// Chains to the default constructor first so _repo and the schema exist, then lets the
        /// repository fill this object from the expression; _isLoaded takes the repository's
        /// result.
        /// </summary>
        public DataTypeEnum(System.Linq.Expressions.Expression<Func<DataTypeEnum, bool>> expression):this(){
            _isLoaded = _repo.Load(this, expression);
        }

        internal static SubSonic.Repository.IRepository<DataTypeEnum> GetRepo(string connectionString, string providerName) {
            // Runs on every static query, find, page, delete and destroy call, since each of them
            // builds its repository here.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();

            ZenvaLixDB dbContext;
            if (string.IsNullOrEmpty(connectionString)) {
                dbContext = new ZenvaLixDB();
            } else {
                dbContext = new ZenvaLixDB(connectionString, providerName);                
            }
            
            SubSonic.Repository.IRepository<DataTypeEnum> rep;

            // Test mode is read from the new context, not from any instance, so static methods
            // choose the shared test repository independently of instance state.
            if (dbContext.TestMode) {
                SetTestRepo();
                rep = _testRepo;
            } else {
                rep = new SubSonic.Repository.SubSonicRepository<DataTypeEnum>(dbContext);
            }
            return rep;
        } 

        internal static SubSonic.Repository.IRepository<DataTypeEnum> GetRepo() {
            return GetRepo("", "");
        }

        /// <summary>
        /// Returns the first match rather than failing when several rows match, and null when none
        /// do; the hit is marked loaded.
        /// </summary>
        public static DataTypeEnum SingleOrDefault(System.Linq.Expressions.Expression<Func<DataTypeEnum, bool>> expression) {
            SubSonic.Repository.IRepository<DataTypeEnum> rep = GetRepo();
            var result = rep.Find(expression);
            DataTypeEnum single = null;
            if(result.Count()>0){
                single = result.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }

        public static DataTypeEnum SingleOrDefault(System.Linq.Expressions.Expression<Func<DataTypeEnum, bool>> expression, string connectionString, string providerName) {
            SubSonic.Repository.IRepository<DataTypeEnum> rep = GetRepo(connectionString, providerName);
            var result = rep.Find(expression);
            DataTypeEnum single = null;
            if(result.Count()>0){
                single = result.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }


		
		public static bool Exists(System.Linq.Expressions.Expression<Func<DataTypeEnum, bool>> expression, string connectionString, string providerName) {
				// Any is applied to the queryable returned by All with the same connection
				// arguments.
				return All(connectionString, providerName).Any(expression); 
			}
        public static bool Exists(System.Linq.Expressions.Expression<Func<DataTypeEnum, bool>> expression) {
				return All().Any(expression); 
			}
		public static IList<DataTypeEnum> Find(System.Linq.Expressions.Expression<Func<DataTypeEnum, bool>> expression) {
            SubSonic.Repository.IRepository<DataTypeEnum> rep = GetRepo();
            return rep.Find(expression).ToList();
        }
        public static IList<DataTypeEnum> Find(System.Linq.Expressions.Expression<Func<DataTypeEnum, bool>> expression, string connectionString, string providerName) {
            SubSonic.Repository.IRepository<DataTypeEnum> rep = GetRepo(connectionString, providerName);
            return rep.Find(expression).ToList();
        }
		
		public static IQueryable<DataTypeEnum> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<DataTypeEnum> All() {
            return GetRepo().GetAll();
        }


        /// <summary>
        /// The sortBy overloads pass a column name for ordering, the others leave ordering to the
        /// repository; pageIndex and pageSize go through unchanged.
        /// </summary>
        public static SubSonic.Schema.PagedList<DataTypeEnum> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        public static SubSonic.Schema.PagedList<DataTypeEnum> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }

        public static SubSonic.Schema.PagedList<DataTypeEnum> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }

        public static SubSonic.Schema.PagedList<DataTypeEnum> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

        /// <summary>
        /// Gets the name of the key column for this class
        /// </summary>
        public string KeyName() { return "DataTypeEnumId";}

        /// <summary>
        /// Returns the value of the Primary key as provided by the underlying data provider object
        ///( and assumes that the primary key column is identified properly in the class map)
        /// </summary>
        public object KeyValue() { return DataTypeEnumId; }

        /// <summary>
        /// Sets the value for the Primary key using reflection, if found.
        /// </summary>
        public void SetKeyValue(object value) {
            // A null or DBNull key leaves the current key untouched; otherwise it is converted to
            // int and written through the DataTypeEnumId setter found by KeyName, which also marks
            // that column dirty.
            if (value != null && value != DBNull.Value) {
                var convertedValue = value.ChangeTypeTo<int>();

                //set the value
                GetType().GetProperty(KeyName()).SetValue(this, convertedValue, null);
            } 
        }

        /// <summary>
        /// Provides a native-like ToString implementation. Anything you want printed should be in the DescriptorColumn
        /// </summary>
        public override string ToString() { return Value ?? string.Empty; }
        /// <summary>
        /// Equal implementation
        /// </summary>
        public override bool Equals(object obj) { 
            // Two records are equal when their primary keys are equal, so two unsaved records both
            // with key 0 compare equal. A null obj is not equal.
            if (obj != null && obj.GetType() == typeof (DataTypeEnum)) {
                DataTypeEnum item = (DataTypeEnum) obj;
                return object.Equals(item.KeyValue(), KeyValue());
            }
            // Objects of any other type, including subclasses since the type check is exact, fall
            // back to reference equality.
            return base.Equals(obj);
        }
		
		/// <summary>
		/// Unlike ToString, this calls Value.ToString() directly, so Value must be set.
		/// </summary>
		public string DescriptorValue() { return  Value.ToString();}
		public string DescriptorColumn() { return "Value";}
        public static string GetKeyColumn() { return "DataTypeEnumId";}
        public static string GetDescriptorColumn() { return "Value";}
		
	
        #region ' Foreign Keys '

        public IQueryable<DataType> DataTypes{
			get {
				SubSonic.Repository.IRepository<DataType> repo = DataType.GetRepo();
                // Returns the DataType rows whose key equals this record's DataTypeId, queried
                // through DataType.GetRepo() without this instance's connection arguments.
                return repo.GetAll().Where(items => items.DataTypeId == _DataTypeId);
			}
		}
	
        public IQueryable<DataTypeEnumDescription> DataTypeEnumDescriptions{
			get {
				SubSonic.Repository.IRepository<DataTypeEnumDescription> repo = DataTypeEnumDescription.GetRepo();
                // Returns the description rows pointing at this record's key; for an unsaved
                // record with key 0 this matches rows that point at key 0.
                return repo.GetAll().Where(items => items.DataTypeEnumId == _DataTypeEnumId);
			}
		}
	
		#endregion
			
        private ZenvaLixDB _db;	
	
		#region ' Columns '
		
        public int DataTypeEnumId {
	        get {
		        return _DataTypeEnumId;
	        }
	        set {
		        _DataTypeEnumId = value;

                {
                    // Looks the column up by name in the shared schema. If the schema has no such
                    // column nothing is marked, and a column already in the dirty list is not
                    // added twice.
                    var col = tbl.Columns.SingleOrDefault(x => x.Name == "DataTypeEnumId");
                    if (col != null) {
                        if (! _dirtyColumns.Any(x => x.Name == col.Name) ) {
                            _dirtyColumns.Add(col);
                        }
                    }
                }

	        }
        }
        private int _DataTypeEnumId;
        
        public int DataTypeId {
	        get {
		        return _DataTypeId;
	        }
	        set {
		        _DataTypeId = value;

                {
                    // Same dirty tracking as DataTypeEnumId; assigning the current value again
                    // still marks the column dirty, since no comparison is made.
                    var col = tbl.Columns.SingleOrDefault(x => x.Name == "DataTypeId");
                    if (col != null) {
                        if (! _dirtyColumns.Any(x => x.Name == col.Name) ) {
                            _dirtyColumns.Add(col);
                        }
                    }
                }

	        }
        }
        private int _DataTypeId;
        
        public string Value {
	        get {
		        return _Value;
	        }
	        set {
		        _Value = value;

                {
                    // Same dirty tracking; a null Value also marks the column dirty.
                    var col = tbl.Columns.SingleOrDefault(x => x.Name == "Value");
                    if (col != null) {
                        if (! _dirtyColumns.Any(x => x.Name == col.Name) ) {
                            _dirtyColumns.Add(col);
                        }
                    }
                }

	        }
        }
        private string _Value;
        
        /// <summary>
        /// Soft-delete flag, set by both Delete methods instead of removing the row.
        /// </summary>
        public bool Deleted {
	        get {
		        return _Deleted;
	        }
	        set {
		        _Deleted = value;

                {
                    var col = tbl.Columns.SingleOrDefault(x => x.Name == "Deleted");
                    if (col != null) {
                        if (! _dirtyColumns.Any(x => x.Name == col.Name) ) {
                            _dirtyColumns.Add(col);
                        }
                    }
                }

	        }
        }
        private bool _Deleted;
        
		#endregion
		#region ' Querying / Persistence '

        public System.Data.Common.DbCommand GetUpdateCommand() {
            // In test mode no SQL is built; the provider's blank command is returned instead.
            if (TestMode)
                return _db.DataProvider.CreateCommand();

            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public System.Data.Common.DbCommand GetInsertCommand() {
            if (TestMode)
                return _db.DataProvider.CreateCommand();

            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public System.Data.Common.DbCommand GetDeleteCommand() {
            if (TestMode)
                return _db.DataProvider.CreateCommand();

            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        /// <summary>
        /// Updates a single record, if the primary key (Id) is set.
        /// </summary>
        public void Update() {
            Update(_db.DataProvider);
        }
        public void Update(SubSonic.DataProviders.IDataProvider provider) {
            // Skips the repository call when no setter has run, so a loaded record saved unchanged
            // issues no update.
            if(_dirtyColumns.Count > 0)
                _repo.Update(this, provider);
        }

        /// <summary>
        /// Adds a single record.
        /// </summary>
        public void Add() {
            Add(_db.DataProvider);
        }
        public void Add(SubSonic.DataProviders.IDataProvider provider) {
            // The repository's return value is taken as the new key and stored on this record
            // through SetKeyValue.
            SetKeyValue(_repo.Add(this, provider));
            _isNew=false;
        }

        /// <summary>
        /// Saves a record to the database. If it's "new", it will be inserted, otherwise it will be updated
        /// </summary>
        public void Save() {
            Save(_db.DataProvider);
        }
        public void Save(SubSonic.DataProviders.IDataProvider provider) {
            // For example, a new record with DataTypeEnumId 0 is inserted and receives its key; a
            // second Save then goes to Update.
            if (_isNew) {
                Add(provider);
            }else {
                Update(provider);
			}
			//set the record to be no longer new
			_isNew=false;
		}
		       
        public void Delete(SubSonic.DataProviders.IDataProvider provider) {
            // Marks the row deleted and writes it through the repository's Update directly,
            // bypassing the dirty-column check in Update(provider).
            Deleted = true;
            _repo.Update(this, provider);
        }
        public void Delete() {
            this.Delete(_db.DataProvider);
        }
		
		public static void Delete(System.Linq.Expressions.Expression<Func<DataTypeEnum, bool>> expression) {
            SubSonic.Repository.IRepository<DataTypeEnum> rep = GetRepo();
            // Loads every matching row, flags each as deleted and writes them back in one Update
            // call; an empty match still reaches Update with an empty list.
            var coll = rep.GetAll().Where(expression).ToList();
            coll.ForEach(x => x.Deleted = true);
            rep.Update(coll);
		}

        /// <summary>
        /// Destroys the object in the database, permanently. Don't use this unless you're sure.
        /// In 99% of cases you want to delete a record without destroying it. See Delete
        /// </summary>
		public static void Destroy(System.Func<DataTypeEnum, bool> expression) {
            // Takes a compiled delegate, not an expression, and removes matching rows permanently
            // through the default repository.
            SubSonic.Repository.IRepository<DataTypeEnum> rep = GetRepo();
            rep.Delete(expression);		
		}
        public static void Destroy(object key) {
            SubSonic.Repository.IRepository<DataTypeEnum> rep = GetRepo();
            rep.Delete(key);		
		}
        public static void Destroy(object key, SubSonic.DataProviders.IDataProvider provider) {
            // Only the provider changes; the repository still comes from GetRepo with no
            // connection arguments.
            SubSonic.Repository.IRepository<DataTypeEnum> rep = GetRepo();
            rep.Delete(key, provider);		
		}
		
        public void Destroy(){
            // Uses this instance's repository and current key, so an unsaved record with key 0
            // targets key 0.
            _repo.Delete(this.KeyValue());
        }
		#endregion
		
        public void Load(System.Data.IDataReader rdr) {
            Load(rdr, true);
        }
        public void Load(System.Data.IDataReader rdr, bool closeReader) {
            // Reads only the next row; if there is none, the record is marked not loaded and its
            // fields are left as they were.
            if(rdr.Read()) {
              try {  
                rdr.Load(this);
                _isNew = false;
                _isLoaded=true;
              } catch{
                  // A failed mapping marks the record not loaded before the exception propagates,
                  // which also skips the reader disposal below.
                  _isLoaded = false;
                  throw;
              }
            }  else{
                _isLoaded = false;
            }

            // With closeReader true the reader is disposed, so callers reusing it must pass false.
            if(closeReader)
                rdr.Dispose();
        }

		#region ' Localization '

        public DataTypeEnumDescription GetDescription(string cultureCode) {
            
            DataTypeEnumDescription descr;
            
            // Counts matches first and then fetches; SingleOrDefault throws if two descriptions
            // share the culture code.
            if (DataTypeEnumDescriptions.Count(d => d.CultureCode.Equals(cultureCode )) > 0) {
                descr = DataTypeEnumDescriptions.SingleOrDefault(d => d.CultureCode.Equals(cultureCode));
            } else {
                // With no match, for example cultureCode "fr-FR" on record 7, an unsaved
                // description with DataTypeEnumId 7 and CultureCode "fr-FR" is returned, and the
                // caller must save it.
                descr = new DataTypeEnumDescription() {DataTypeEnumId = DataTypeEnumId, CultureCode = cultureCode};
            }
            
            return descr;
        }
		#endregion	
		}
	}
