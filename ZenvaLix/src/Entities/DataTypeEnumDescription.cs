/*
 * Maps rows of a data-type-enum description table (key, enum id, culture code, display name,
 * description) to objects through SubSonic, as both live records and static query helpers. Every
 * instance picks its repository in Init, either a SubSonic repository over its database object or
 * one static in-memory test repository shared by all instances and static calls. Property setters
 * add the changed column to a per-instance dirty list, which Update checks before writing. Save
 * sends a new record to Add and any other to Update, and Add writes the returned key back through
 * SetKeyValue.
 */
using System;
using System.Data;
using System.Data.Common;
using SubSonic.DataProviders;
using SubSonic.Query;
using SubSonic.Schema;
using SubSonic.Extensions;
using SubSonic.Repository;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
namespace ZenvaLix.Entities {
    public class DataTypeEnumDescription : IActiveRecord {
        public void SetIsLoaded(bool isLoaded) {
            _isLoaded = isLoaded;
        }
        public bool TestMode;
        static IList<DataTypeEnumDescription> TestItems;
        /// <summary>
        /// One test repository serves the whole process, so items put in through Setup are seen by
        /// every instance and static helper running in test mode.
        /// </summary>
        static TestRepository<DataTypeEnumDescription> _testRepo;
        IRepository<DataTypeEnumDescription> _repo;
        /// <summary>
        /// Column metadata is cached once per process from the first instance's repository and then
        /// used by the Columns property and every property setter.
        /// </summary>
        static ITable tbl;

        private static void SetTestRepo() {
            // Creates the test repository only when none exists, so repeated calls keep the same
            // items.
            _testRepo = _testRepo ?? new TestRepository<DataTypeEnumDescription>(new ZenvaLixDB());
        }

        public static void ResetTestRepo() {
            // Clearing the field first forces SetTestRepo to build an empty repository, dropping
            // all earlier test items.
            _testRepo = null;
            SetTestRepo();
        }

        public static void Setup(List<DataTypeEnumDescription> testlist) {
            SetTestRepo();
            // Replaces the test items with the given list itself, so later changes to that list
            // show in the repository.
            _testRepo._items = testlist;
        }

        public static void Setup(DataTypeEnumDescription item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }

        public static void Setup(int testItems) {
           SetTestRepo();
            // Adds the given number of blank records, all with key 0; zero or a negative count
            // adds nothing.
            for(int i = 0; i < testItems; i++) {
                var item = new DataTypeEnumDescription();
                _testRepo._items.Add(item);
            }
        }

        bool _isNew;
        public bool IsNew() {
            return _isNew;
        }
        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }
        bool _isLoaded;
        public bool IsLoaded() {
            return _isLoaded;
        }

        List<IColumn> _dirtyColumns;
        public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }
        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }
        ZenvaLixDB _db;
        public DataTypeEnumDescription(string connectionString, string providerName) {
            _db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
        void Init() {
            // Test mode is chosen only when the record's database connection string is exactly
            // "test", in any case; every other value gets the SubSonic repository.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if(TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<DataTypeEnumDescription>(_db);
            }

            // Only the first instance fills the cache; later instances reuse its columns even when
            // their repository differs.
            if (tbl == null)
                tbl = _repo.GetTable();
            // Every fresh record counts as new, so Save inserts it until Add, Save or a successful
            // Load clears this flag.
            _isNew = true;
        }
        public DataTypeEnumDescription() {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns {
            get { return tbl.Columns; }
        }

        public DataTypeEnumDescription(Expression<Func<DataTypeEnumDescription, bool>> expression) : this () {
            // Runs after the default constructor has set the repository, and records whether the
            // repository found a match for the expression.
            _isLoaded =	_repo.Load<DataTypeEnumDescription>(this, expression);
        }
        int _DataTypeEnumDescriptionId;
        int _DataTypeEnumId;
        string _CultureCode;
        string _DisplayName;
        string _Description;

        internal static IRepository<DataTypeEnumDescription> GetRepo(string connectionString, string providerName) {
            // The licensing check runs before any database object is built, so every static helper
            // goes through it.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            if (string.IsNullOrEmpty(connectionString)) {
                // An empty connection string gives a newly built default database object rather
                // than the shared Instance used by the parameterless constructor.
                db = new ZenvaLixDB(); 
            } else {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<DataTypeEnumDescription> repo;
            // Test mode here comes from the newly built database object, not from the database
            // object that the constructors use.
            if(db.TestMode) {
                SetTestRepo();
                repo = _testRepo;
            } else {
                // Outside test mode each call builds a new repository, so static helpers share no
                // repository state.
                repo = new SubSonicRepository<DataTypeEnumDescription>(db);
            }
            return repo;
        }

        internal static IRepository<DataTypeEnumDescription> GetRepo() {
            return GetRepo("", "");
        }


        public static DataTypeEnumDescription SingleOrDefault(Expression<Func<DataTypeEnumDescription, bool>> expression) {
               
            IRepository<DataTypeEnumDescription> repo = GetRepo();
            var results = repo.Find(expression);
            var result = default(DataTypeEnumDescription);
            // Unlike LINQ's SingleOrDefault, several matches do not throw; the first one in the
            // repository's order is returned, and no match returns null.
            if (results.Count() > 0) {
                result = results.ToList<DataTypeEnumDescription>()[0];
                result.SetIsLoaded(true);
            }
            return result;
        }

        public static DataTypeEnumDescription SingleOrDefault(Expression<Func<DataTypeEnumDescription, bool>> expression, string connectionString, string providerName) {
            IRepository<DataTypeEnumDescription> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            var result = default(DataTypeEnumDescription);
            if (results.Count() > 0) {
                result = results.ToList<DataTypeEnumDescription>()[0];
                result.SetIsLoaded(true);
            }
            return result;
        }

        public static bool Exists(Expression<Func<DataTypeEnumDescription, bool>> expression, string connectionString, string providerName) {
            // Builds the query from All and applies the expression with Any, so the check runs in
            // the repository rather than after loading every record.
            return All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(Expression<Func<DataTypeEnumDescription, bool>> expression) {
            return All().Any(expression);
        }
        public static IList<DataTypeEnumDescription> Find(Expression<Func<DataTypeEnumDescription, bool>> expression)  {
            IRepository<DataTypeEnumDescription> repo = GetRepo();
            // Materialises all matches into a list right away.
            return repo.Find(expression).ToList();
        }
        public static IList<DataTypeEnumDescription> Find(Expression<Func<DataTypeEnumDescription, bool>> expression, string connectionString, string providerName) {
            IRepository<DataTypeEnumDescription> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }
        public static IQueryable<DataTypeEnumDescription> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<DataTypeEnumDescription> All() {
            return GetRepo().GetAll();
        }

        public static PagedList<DataTypeEnumDescription> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy,pageIndex, pageSize);
        }
        public static PagedList<DataTypeEnumDescription> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy,pageIndex, pageSize);
        }
        public static PagedList<DataTypeEnumDescription> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<DataTypeEnumDescription> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

        public string KeyName(){
            return "DataTypeEnumDescriptionId";
        }
        public object KeyValue() {
            return DataTypeEnumDescriptionId;
        }
        public void SetKeyValue(object value) {
            // Null and DBNull are ignored, keeping the current key; otherwise the value is
            // converted to int, so an insert that returns a long or decimal key still works.
            if (value != null && value != DBNull.Value) {
                var settable = value.ChangeTypeTo<int>();
                // Setting through the property runs its setter, which adds the key column to the
                // dirty list.
                this.GetType().GetProperty(KeyName()).SetValue(this, settable, null);
            }
        }
        
        public override string ToString() {
            // A record with no culture code gives an empty string here.
            return CultureCode ?? string.Empty;
        }
        public override bool Equals(object obj) {
            // Two records are equal when their keys are equal, so two unsaved records, both with
            // key 0, compare as equal. A null argument is not equal.
            if(obj != null && obj.GetType() == typeof(DataTypeEnumDescription)){
            	var compareTo = ((DataTypeEnumDescription)obj);
                return compareTo.KeyValue().Equals(this.KeyValue());
            }
            // Objects of any other type, subclasses included, fall back to reference equality.
            return base.Equals(obj);
        }
        public string DescriptorValue(){
           return CultureCode.ToString();
        }
        public string DescriptorColumn() {
            return "CultureCode";
        }
        public static string GetKeyColumn() {
            return "DataTypeEnumDescriptionId";
        }
        public static string GetDescriptorColumn() {
            return "CultureCode";
        }

		
        /// <summary>
        /// Builds a new query on each read, filtered by this record's DataTypeEnumId, through
        /// DataTypeEnum's default repository rather than this record's own database object.
        /// </summary>
        public IQueryable<DataTypeEnum> DataTypeEnums {
        	get {
				IRepository<DataTypeEnum> repo = DataTypeEnum.GetRepo();
                // The lambda captures this record, so the enum id is read when the query runs, not
                // when the property is read.
                return repo.GetAll().Where(items =>items.DataTypeEnumId == this._DataTypeEnumId);
            }
        }
		
        public int DataTypeEnumDescriptionId  {
            get { return _DataTypeEnumDescriptionId; }

            set {
                _DataTypeEnumDescriptionId = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "DataTypeEnumDescriptionId");
                // A column is listed at most once, matched by name, and setting the same value
                // again still marks it dirty; a name missing from the cached table records
                // nothing.
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }
		
        public int DataTypeEnumId  {
            get { return _DataTypeEnumId; }

            set {
                _DataTypeEnumId = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "DataTypeEnumId");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }
		
        public string CultureCode  {
            get { return _CultureCode; }

            set {
                _CultureCode = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "CultureCode");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }
		
        public string DisplayName  {
            get { return _DisplayName; }

            set {
                _DisplayName = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "DisplayName");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }
		
        public string Description  {
            get { return _Description; }

            set {
                _Description = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "Description");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name))
                    _dirtyColumns.Add(col);
            }
        }
		
        public DbCommand GetUpdateCommand() {
            if (TestMode) {
                // In test mode these command builders give a plain command from the provider
                // instead of a generated SQL statement.
                return _db.DataProvider.CreateCommand();
            }
            // The update statement is built from this record's current values by SubSonic's
            // ToUpdateQuery extension for the database's provider.
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetInsertCommand() {
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetDeleteCommand() {
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public void Update() {
            Update(_db.DataProvider);
        }
        public void Update(IDataProvider provider) {
            // Nothing is written when the dirty list is empty, for example on a record whose
            // setters have never run.
            if (_dirtyColumns.Count > 0) {
                _repo.Update(this, provider);
            }
        }

        public void Add() {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider) {
            // The repository returns the new key, which is stored on the record before it is
            // marked as no longer new.
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }
        public void Save() {
            Save(_db.DataProvider);
        }
        public void Save(IDataProvider provider) {
            // New records are inserted and others updated, so calling Save twice on a fresh record
            // inserts once and then updates.
            if (IsNew())
                Add(provider);
            else
                Update(provider);
            SetIsNew(false);
        }
        public void Delete(IDataProvider provider) {
            // Deletes by the current key through this instance's repository; with key 0 on an
            // unsaved record the repository is asked to delete key 0.
            _repo.Delete(KeyValue());
        }
        public void Delete() {
            Delete(_db.DataProvider);
        }
        public static void Delete(Expression<Func<DataTypeEnumDescription, bool>> expression) {
            IRepository<DataTypeEnumDescription> repo = GetRepo();
            // Uses the default repository, so the rows removed are those matching the expression
            // on the default connection, or the test repository in test mode.
            repo.DeleteMany(expression);
        }

        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }
        public void Load(IDataReader rdr, bool closeReader) {
            // Only one row is read; an empty reader leaves the record unloaded and still new.
            if (rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                } catch {
                    // A mapping error marks the record unloaded and passes the exception on before
                    // the dispose step, so the reader stays with the caller.
                    _isLoaded = false;
                    throw;
                }
            } else {
                _isLoaded = false;
            }
            // Passing false lets the caller keep reading further rows from the same reader.
            if (closeReader)
                rdr.Dispose();
        }
    }
}
