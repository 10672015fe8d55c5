/*
 * Maps one row of the table named in the override attribute to an active-record object, with
 * static factories that build a repository on each call and instance methods that add, update,
 * delete and load the row. Each instance chooses a repository in Init. It uses a shared in-memory
 * test repository when its provider's connection string is "test", and a SubSonic repository
 * otherwise. The table schema is cached in a static field on first construction, and property
 * setters look up their column there to record it in a per-instance dirty list. Update consults
 * that list before writing. The static Setup overloads fill the shared test repository that
 * test-mode instances and factories read from.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient ;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SubSonic;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Repository;
using SubSonic.Extensions;
namespace ZenvaLix.Entities{
    [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_EntityUi")]
    public class EntityUi: IActiveRecord{
        #region BaseSetup

        /// <summary>
        /// Set by Init to true when the provider's connection string equals "test", ignoring case.
        /// It selects the repository and the command-builder branch.
        /// </summary>
        public bool TestMode = false; 
        IRepository<EntityUi> _repo;
        static IList<EntityUi> TestItems;
        /// <summary>
        /// Shared by every instance and by the static factories, and created lazily, so all
        /// test-mode code sees one item list.
        /// </summary>
        static TestRepository<EntityUi> _testRepo;
        static void SetTestRepo(){
            // The null-coalescing assignment keeps an existing repository, so repeated calls do
            // not drop items added by Setup.
            _testRepo = _testRepo ?? new TestRepository<EntityUi>(new ZenvaLixDB());
        }
        public static void ResetTestRepo() {
            // Clearing the field first makes SetTestRepo build a new repository, so earlier test
            // items are no longer reachable through it.
            _testRepo = null;
            SetTestRepo();
        }        
        public static void Setup(List<EntityUi> testlist) {
            SetTestRepo();
            // Replaces whatever items the test repository held with the given list.
            _testRepo._items = testlist;
        }

        public static void Setup(EntityUi item) {
            SetTestRepo();
            _testRepo._items.Add(item);            
        }

        public static void Setup(int testItems) {
            SetTestRepo();
            // Each pass runs the parameterless constructor, which goes through Init against
            // ZenvaLixDB.Instance. Setup(3) therefore adds three blank records whose key is 0.
            for (int i = 0; i < testItems; i++) {
				EntityUi item = new EntityUi();
               _testRepo._items.Add(item);
            }
        }

        /// <summary>
        /// Static and filled once from the first constructed instance's repository. Later instances
        /// reuse it even when they were built with another connection string.
        /// </summary>
        static ITable tbl = null;
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Holds each column at most once, because the setters check by name before adding. IsDirty
        /// is true as soon as one column is present.
        /// </summary>
        List<IColumn> _dirtyColumns;
        
        public bool IsNew(){return _isNew;}

        public void SetIsNew(bool isNew) { _isNew = isNew; }
        
        public bool IsLoaded() { return _isLoaded; }
        public void SetIsLoaded(bool isLoaded) { _isLoaded = isLoaded; }
        public bool IsDirty() { return _dirtyColumns.Count > 0; }
        public List<IColumn> GetDirtyColumns() { return _dirtyColumns; }

        
        ZenvaLixDB _db;
        /// <summary>
        /// Null or empty connection string uses the shared ZenvaLixDB.Instance; otherwise both arguments are used.
        /// </summary>
        public EntityUi(string connectionString, string providerName) {
            if (String.IsNullOrEmpty(connectionString)) {
                _db = ZenvaLixDB.Instance;
            } else {
                _db = new ZenvaLixDB(connectionString, providerName);
            }
            Init();
        }

        void Init() {
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if(TestMode){
                //in test mode, then use the mock list
                SetTestRepo();
                _repo=_testRepo;
            }else{

                    _repo = new SubSonicRepository<EntityUi>(_db);
                
            }

            // Only the first Init queries the schema. Every later instance skips this call.
            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            // A fresh object counts as new until Add, Save or a successful Load clears the flag.
            _isNew = true;
        }
        
        public EntityUi() { 
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns { 
            get{
                return tbl.Columns;
            }
        }
                public EntityUi(Expression<Func<EntityUi, bool>> expression):this() {
            // Records the repository's load result, so IsLoaded reports whether a row matching the
            // expression was read into this instance.
            _isLoaded = _repo.Load(this, expression);
        }

        #endregion

            #region Factories

        /// <summary>
        /// A new ZenvaLixDB is built on every call. With an empty connection string this uses new
        /// ZenvaLixDB() rather than the shared Instance that the constructor uses.
        /// </summary>
        internal static IRepository<EntityUi> GetRepo(string connectionString, string providerName) {
            
            // Runs before any repository is built, so every static query, count and paging call
            // goes through it.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB _db;
            if (String.IsNullOrEmpty(connectionString)) {
                _db = new ZenvaLixDB();
            }else {
                _db= new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<EntityUi> _repo;
            // Test mode here comes from the database object's TestMode, not from the
            // connection-string comparison in Init.
            if (_db.TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            }
            else {
                _repo = new SubSonicRepository<EntityUi>(_db);
            }
            return _repo;
        } 

        internal static IRepository<EntityUi> GetRepo() {
            return GetRepo("", "");
        }

        public static EntityUi SingleOrDefault(Expression<Func<EntityUi, bool>> expression) {
            var repo = GetRepo();
            var results=repo.Find(expression);
            EntityUi single = null;
            // Count() and ToList() each evaluate the query. Only the first match is returned and
            // marked loaded, and the result is null when nothing matches.
            if (results.Count() > 0) {
                single = results.ToList<EntityUi>()[0];
                single.SetIsLoaded(true);
            }
            return single;
               
        }
        public static EntityUi SingleOrDefault(Expression<Func<EntityUi, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results=repo.Find(expression);
            EntityUi single = null;
            if (results.Count() > 0) {
                single = results.ToList<EntityUi>()[0];
                single.SetIsLoaded(true);
            }
            return single;
               
        }
        public static bool Exists(Expression<Func<EntityUi, bool>> expression, string connectionString, string providerName) {
            // Builds the query from All with the same connection and lets Any decide, so no record
            // is materialised.
            return EntityUi.All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(Expression<Func<EntityUi, bool>> expression) {
            return EntityUi.All().Any(expression);
        }
        public static IList<EntityUi> Find(Expression<Func<EntityUi, bool>> expression) {
            var repo = GetRepo();
            return repo.Find(expression).ToList<EntityUi>();
        }
        public static IList<EntityUi> Find(Expression<Func<EntityUi, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList<EntityUi>();
        }

        public static IQueryable<EntityUi> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<EntityUi> All() {
            return GetRepo().GetAll();
        }

        

         /// <summary>
         /// The sortBy overloads pass the sort key through to the repository. The other overloads
         /// leave the ordering to it.
         /// </summary>
         public static PagedList<EntityUi> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
             return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
         public static PagedList<EntityUi> GetPaged(string sortBy, int pageIndex, int pageSize) {
             return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
         public static PagedList<EntityUi> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
         public static PagedList<EntityUi> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        


        #endregion

        #region Object overrides
        public string KeyName(){return "EntityUiId";}
        public object KeyValue(){return this.EntityUiId;}
        public void SetKeyValue(object value) {
			// Null and DBNull leave the key untouched. Otherwise the value is converted to int,
			// for example a decimal 42 becomes 42, and written through the EntityUiId property.
			// Going through the setter also marks that column dirty.
			if (value != null && value!=DBNull.Value) {
	            var settable = value.ChangeTypeTo<int>();
	            this.GetType().GetProperty(this.KeyName()).SetValue(this, settable,null);
			}
        }
        public override string ToString() {
            // Gives an empty string when Type is null; DescriptorValue still throws then.
            return  this.Type ?? String.Empty;
        }

        public override bool Equals(object obj) {
// A null argument is not equal. Two records count as equal when their keys match, so
// two unsaved records both with key 0 are equal.
if(obj != null && obj.GetType()==typeof(EntityUi)) {
	 EntityUi compare=(EntityUi)obj;
            return object.Equals(compare.KeyValue(), this.KeyValue());
            }
            else{
	            return base.Equals(obj);
            }
        }

        public string DescriptorValue() {
            return this.Type.ToString();
        }

        public string DescriptorColumn() {
            return "Type";
        }
        public static string GetKeyColumn()
        {
            return "EntityUiId";
        }        
        public static string GetDescriptorColumn()
        {
            return "Type";
        }
        #endregion
                
        #region Schema and Query Accessor
	    /// <summary>
	    /// Each access builds a default repository and filters by this record's key. On an unsaved
	    /// record the key is 0, so rows with id 0 are returned.
	    /// </summary>
	    public IQueryable<EntityUiDescription> EntityUiDescriptions {
		    get{
                var repo = EntityUiDescription.GetRepo();
			    return repo.GetAll().Where(items => items.EntityUiId == this._EntityUiId);
   		}
	    }
        private int _EntityUiId;
	    [DisplayName("Entity Ui Id")]
	    public int EntityUiId {
		    get{
			    return _EntityUiId;
		    }
		    // Every assignment, even of the same value, marks the column dirty. The column is
		    // added only if the cached schema has one with this exact name and it is not already
		    // listed.
		    set {
			    this._EntityUiId=value;
                    var col = tbl.Columns.SingleOrDefault(x=>x.Name=="EntityUiId");
                    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
				            this._dirtyColumns.Add(col);
            }
        }
        private string _Type;
	    [DisplayName("Type")]
	    public string Type {
		    get{
			    return _Type;
		    }
		    set {
			    // Same dirty-tracking pattern as EntityUiId, keyed on the "Type" column name.
			    this._Type=value;
                    var col = tbl.Columns.SingleOrDefault(x=>x.Name=="Type");
                    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
				            this._dirtyColumns.Add(col);
            }
        }
        private string _VirtualPathUi;
	    [DisplayName("Virtual path Ui")]
	    public string VirtualPathUi {
		    get{
			    return _VirtualPathUi;
		    }
		    set {
			    // Same dirty-tracking pattern, keyed on the "VirtualPathUi" column name.
			    this._VirtualPathUi=value;
                    var col = tbl.Columns.SingleOrDefault(x=>x.Name=="VirtualPathUi");
                    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
				            this._dirtyColumns.Add(col);
            }
        }
        private int _SortOrder;
	    [DisplayName("Sort Order")]
	    public int SortOrder {
		    get{
			    return _SortOrder;
		    }
		    set {
			    // Same dirty-tracking pattern, keyed on the "SortOrder" column name.
			    this._SortOrder=value;
                    var col = tbl.Columns.SingleOrDefault(x=>x.Name=="SortOrder");
                    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
				            this._dirtyColumns.Add(col);
            }
        }
        #endregion
            #region Typed Columns
    #region Command Builders
         public DbCommand GetUpdateCommand() {
            // In test mode an empty command comes straight from the provider. Otherwise SubSonic
            // builds the UPDATE from this object's current values.
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }else{

            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }

        public DbCommand GetInsertCommand() {
            // Same split as GetUpdateCommand, with SubSonic building an INSERT outside test mode.
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }else{

            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }

        public DbCommand GetDeleteCommand() {
            // Same split as GetUpdateCommand, with SubSonic building a DELETE outside test mode.
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }else{

            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }
        #endregion
        #region Saving/Loading and Dirty Saving
    
        public void Update() {
            Update(_db.DataProvider);
        }
        public void Update(IDataProvider provider) {
			// With no dirty columns the repository is not called, so a freshly loaded, untouched
			// record writes nothing.
			if (_dirtyColumns.Count > 0) {
                _repo.Update(this, provider);
			}
        }

        public void Add() {
            Add(_db.DataProvider);
        }
        public void Add(IDataProvider provider) {
            //repo inserts
            this.SetKeyValue(_repo.Add(this, provider));
            _isNew = false;

        }

        public void Save() {
            Save(_db.DataProvider);
        }
        public void Save(IDataProvider provider) {
            // _isNew picks insert or update. Clearing it afterwards makes the next Save an update,
            // even after a second Save on an unchanged object.
            if (_isNew) {
                Add(provider);
            } else {
                Update(provider);
            }
            _isNew = false;
        }

        public void Delete(IDataProvider provider) {            
            // Removes the row whose key equals this record's current EntityUiId.
            _repo.Delete(this.KeyValue());
        }
        public void Delete() {
this.Delete(_db.DataProvider);
        }
        public static void Delete(Expression<Func<EntityUi, bool>> expression) {
            // Uses the default repository and removes every row the expression matches, not just
            // one.
            var repo = GetRepo();
            repo.DeleteMany(expression);
        }
        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }
        public void Load(IDataReader rdr, bool closeReader) {
            // Only the first row is read. When the reader is empty, _isLoaded becomes false and
            // the fields keep their values.
            if (rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                } catch {
                    _isLoaded = false;
                    // After a mapping failure the exception is rethrown, so the dispose step below
                    // does not run and the reader stays open.
                    throw;
                }
            } else {
                _isLoaded = false;
            }

            // The reader is disposed only when closeReader is true and the row was read without
            // error.
            if (closeReader)
                rdr.Dispose();
        }

        #endregion
        #endregion
    }
}
