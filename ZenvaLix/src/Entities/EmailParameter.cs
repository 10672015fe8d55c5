/*
 * Represents one email parameter row (id, name, global resource key, query string key) as an
 * active-record object that can query, insert, update and delete itself. Each instance picks a
 * repository in Init: the shared in-memory test repository when the connection string is "test",
 * otherwise a SubSonic repository over its ZenvaLixDB. Static helpers build a fresh repository on
 * every call through GetRepo, which first calls LicensingService.AuthenticateLicense. Property
 * setters record changed columns in a per-instance dirty list, using a static table schema cached
 * by the first instance. Save chooses insert or update from the _isNew flag, which each
 * constructor sets and which Add, Save and a successful Load clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.Schema;
using SubSonic.Extensions;
using System.Data;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix;

namespace ZenvaLix.Entities {
    public class EmailParameter: IActiveRecord {

        #region Built-in testing

        static IList<EmailParameter> TestItems;
        /// <summary>
        /// Shared by every instance and static call in test mode and created lazily, so items added
        /// through Setup stay visible to later queries until ResetTestRepo replaces the repository.
        /// </summary>
        static SubSonic.Repository.TestRepository<EmailParameter> _testRepo;
        /// <summary>
        /// Init overwrites this in every constructor, so the false initializer only holds until
        /// Init runs.
        /// </summary>
        public bool TestMode = false;

        #endregion

        #region ActiveRecord properties

		SubSonic.Repository.IRepository<EmailParameter> _repo;
        /// <summary>
        /// Static, so it is filled once from the first instance's repository and reused by all
        /// later instances whatever connection they use; Columns and the property setters read it,
        /// so a constructor must have run first.
        /// </summary>
        static ITable tbl;
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Holds each changed column at most once, because the setters check for the name before
        /// adding.
        /// </summary>
        List<IColumn> _dirtyColumns;
        ZenvaLixDB _db;
        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        }
        #endregion

        #region Testing
        private static void SetTestRepo(){
         // Builds the repository only when none exists, so repeated calls keep the same item list.
         _testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<EmailParameter>(new ZenvaLixDB());
        }
        public static void ResetTestRepo(){
            // Nulling first forces SetTestRepo to build a new, empty repository, discarding items
            // from earlier Setup calls.
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<EmailParameter> testlist) {
            SetTestRepo();
            // Replaces the item list wholesale; later Setup(item) calls append to this same list.
            _testRepo._items = testlist;
        }
        public static void Setup(EmailParameter item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        public static void Setup(int testItems) {
            SetTestRepo();
		    // Adds default-constructed items, so Setup(3) adds three entities whose
		    // EmailParameterId is 0 and whose string properties are null.
		    for(int i = 0; i < testItems; i ++) {
		        EmailParameter item = new EmailParameter();
                _testRepo._items.Add(item);
            }
        }
        #endregion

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
        public bool IsDirty()
        {
            return _dirtyColumns.Count>0;
        }
        public List<IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }

        public EmailParameter(string connectionString, string providerName) {
            // A null or empty connection string falls back to the shared ZenvaLixDB.Instance, and
            // providerName is then ignored.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init() {
            // Test mode depends only on the connection string being "test" in any letter case.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
		    
		    if(TestMode){
		        SetTestRepo();
		        _repo = _testRepo;
		    }else{
               _repo = new SubSonic.Repository.SubSonicRepository<EmailParameter>(_db);
            }
    
            // Only the first instance to reach this line fetches the schema.
            if(tbl == null) {
                tbl = _repo.GetTable();
            } 
            // Every new instance starts as new, so Save inserts until Add, Save or Load clears the
            // flag.
            _isNew = true;
        }

        public EmailParameter() {
            _db =  ZenvaLixDB.Instance;
            Init();
        }
        
        public IList<IColumn> Columns {
            get { return tbl.Columns; }
        }
        
		/// <summary>
		/// Chains to the default constructor so _repo exists, then takes _isLoaded from the
		/// repository's Load result for the first match of the expression.
		/// </summary>
		public EmailParameter(Expression<Func<EmailParameter, bool>> expression) : this(){
            _isLoaded = _repo.Load(this, expression);
        }

        /// <summary>
        /// Builds a new ZenvaLixDB on each call rather than using Instance, and reads test mode
        /// from that object's TestMode instead of the connection string comparison done in Init.
        /// </summary>
        internal static SubSonic.Repository.IRepository<EmailParameter> GetRepo(string connectionString, string providerName){
            LicensingService.AuthenticateLicense();
            ZenvaLixDB _db;
            if (String.IsNullOrEmpty(connectionString)){
                _db = new ZenvaLixDB();
            }else{
                _db  = new ZenvaLixDB(connectionString, providerName);
            }
		    SubSonic.Repository.IRepository<EmailParameter> _repo;
            if (_db.TestMode){
                SetTestRepo();
                _repo = _testRepo;
            }else{
                _repo = new SubSonic.Repository.SubSonicRepository<EmailParameter>(_db);
            }
            return _repo;
        }

        internal static SubSonic.Repository.IRepository<EmailParameter> GetRepo(){
            return GetRepo("", "");
        }
        public static EmailParameter SingleOrDefault(Expression<Func<EmailParameter, bool>> expression) {
            SubSonic.Repository.IRepository<EmailParameter> repo = GetRepo();
            var results = repo.Find(expression);
            EmailParameter single = null;
            // Takes the first match and ignores any others; with no match the method returns null.
            if(results.Count() > 0){
                single = results.ToList<EmailParameter>()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
        public static EmailParameter SingleOrDefault(Expression<Func<EmailParameter, bool>> expression, string connectionString, string providerName) {
           SubSonic.Repository.IRepository<EmailParameter> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            EmailParameter single = null;
            if(results.Count() > 0){
                single = results.ToList<EmailParameter>()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }

        public static bool Exists(Expression<Func<EmailParameter, bool>> expression, string connectionString, string providerName) {
            // Runs Any with the expression over the full queryable from GetAll.
            return All(connectionString, providerName).Any(expression);
        }

        public static bool Exists(Expression<Func<EmailParameter, bool>> expression) {
		   return All().Any(expression);
        }
		
		public static IList<EmailParameter> Find(Expression<Func<EmailParameter, bool>> expression) {
            SubSonic.Repository.IRepository<EmailParameter> repo = GetRepo();
            // ToList runs the query at once, so the caller gets a filled list rather than a
            // deferred query.
            return repo.Find(expression).ToList();;
        }
        public static IList<EmailParameter> Find(Expression<Func<EmailParameter, bool>> expression, string connectionString, string providerName) {
           SubSonic.Repository.IRepository<EmailParameter> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }
        
        public static IQueryable<EmailParameter> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }
        
        public static IQueryable<EmailParameter> All() {
            return GetRepo().GetAll();
        }

        public static PagedList<EmailParameter> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        
        public static PagedList<EmailParameter> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        
        public static PagedList<EmailParameter> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        
        public static PagedList<EmailParameter> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

 
	    public string KeyName() {
            // SetKeyValue finds the key property by reflection using this name, so it must match
            // the property name exactly.
            return "EmailParameterId";
	    }
	    
	    public object KeyValue() {
            return EmailParameterId;
        }

        public void SetKeyValue(object value) {
            // A null or DBNull value leaves the key unchanged; anything else is converted to int
            // before it is assigned.
            if (value != null && value != DBNull.Value) {
                    var settable = value.ChangeTypeTo<int>();
                    this.GetType().GetProperty(this.KeyName()).SetValue(this, settable, null);
                }
        }
	    public override string ToString() {
            // DescriptorValue calls Name.ToString(), so it needs Name to be set; ToString does not.
            return Name ?? String.Empty;
        }
        public override bool Equals(object obj){
            // Instances of exactly this type are equal when their keys are equal, so two unsaved
            // instances, both with key 0, compare equal.
            if (obj != null && obj.GetType() == typeof(EmailParameter)){
                EmailParameter compare = (EmailParameter)obj;
                return object.Equals(compare.KeyValue(), this.KeyValue());
            }else{
                // Any other object, including a subclass instance, falls back to the base
                // comparison.
                return base.Equals(obj);
            }
        }
        public string DescriptorValue() {
            return Name.ToString();
        }

        public string DescriptorColumn() {
            return "Name";
        }
	    public static string GetKeyColumn() {
            return "EmailParameterId";
        }
        public static string GetDescriptorColumn() {
            return "Name";
        }
	    #region Foreign keys
		
		public IQueryable<EmailTypeParameter> EmailTypeParameters{
		    get{
                SubSonic.Repository.IRepository<EmailTypeParameter> repo = EmailTypeParameter.GetRepo();
			    // Filters EmailTypeParameter rows by this instance's current key; the query is
			    // built anew through a fresh repository each time the property is read.
			    return repo.GetAll().Where(items=>items.EmailParameterId == this._EmailParameterId); 
            }
		}
	    #endregion
		#region Properties
		   
		/// <summary>
		/// Each setter stores the value, looks its column up by name in the cached schema, and
		/// appends it to the dirty list if absent; assigning an unchanged value still marks it
		/// dirty, and a column missing from the schema is never recorded. The three setters below
		/// follow the same pattern.
		/// </summary>
		public int EmailParameterId {
              get { return _EmailParameterId; }
              set {  _EmailParameterId = value;var col = tbl.Columns.SingleOrDefault(x=>x.Name == "EmailParameterId"); if (col != null){ if (!_dirtyColumns.Any(x=>x.Name == col.Name)){_dirtyColumns.Add(col); }}}
              
        }
		   
		public string Name {
              get { return _Name; }
              set {  _Name = value;var col = tbl.Columns.SingleOrDefault(x=>x.Name == "Name"); if (col != null){ if (!_dirtyColumns.Any(x=>x.Name == col.Name)){_dirtyColumns.Add(col); }}}
              
        }
		   
		public string GlobalResourceKey {
              get { return _GlobalResourceKey; }
              set {  _GlobalResourceKey = value;var col = tbl.Columns.SingleOrDefault(x=>x.Name == "GlobalResourceKey"); if (col != null){ if (!_dirtyColumns.Any(x=>x.Name == col.Name)){_dirtyColumns.Add(col); }}}
              
        }
		   
		public string QueryStringKey {
              get { return _QueryStringKey; }
              set {  _QueryStringKey = value;var col = tbl.Columns.SingleOrDefault(x=>x.Name == "QueryStringKey"); if (col != null){ if (!_dirtyColumns.Any(x=>x.Name == col.Name)){_dirtyColumns.Add(col); }}}
              
        }
		#endregion

        #region Columns
        int _EmailParameterId;

        string _Name;

        string _GlobalResourceKey;

        string _QueryStringKey;
        #endregion
        
        public System.Data.Common.DbCommand GetUpdateCommand() {
            // In test mode an empty provider command is returned instead of generated SQL; the
            // insert and delete builders below do the same.
            if (TestMode) return _db.DataProvider.CreateCommand();
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }   
        public System.Data.Common.DbCommand GetInsertCommand() {
            if (TestMode) return _db.DataProvider.CreateCommand();
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public System.Data.Common.DbCommand GetDeleteCommand() {
            if (TestMode) return _db.DataProvider.CreateCommand();
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public void Update() {
             Update(_db.DataProvider);
        }        
        
        public void Update(SubSonic.DataProviders.IDataProvider provider) {
            // With no recorded changes the repository is not called at all.
            if(_dirtyColumns.Count>0)
                _repo.Update(this, provider);
            
        }
        public void Add() {
            Add(_db.DataProvider);
        }
        public void Add(SubSonic.DataProviders.IDataProvider provider) {
            // The repository's return value becomes the key, so an identity value generated by the
            // insert is stored on the entity.
            this.SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }
        public void Save() {
				Save(_db.DataProvider);
		}
        public void Save(SubSonic.DataProviders.IDataProvider provider) {
            if(_isNew){
                Add(provider);
            }else{
                Update(provider);
            }
            // Cleared after either branch, so a second Save on the same instance updates instead
            // of inserting.
            _isNew = false;
        }
        public void Delete(SubSonic.DataProviders.IDataProvider provider) {
            // Deletes by the current key, so the key must be set, for example by Add or Load.
            _repo.Delete(KeyValue());
        }
        
        public void Delete() {
          this.Delete(_db.DataProvider);
        }
        public static void Delete(Expression<Func<EmailParameter, bool>> expression) {
            SubSonic.Repository.IRepository<EmailParameter> repo = GetRepo();
          // Removes every row matching the expression through a fresh repository from GetRepo.
          repo.DeleteMany(expression);
        }
        
        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }
        public void Load(IDataReader rdr, bool closeReader) {
            // Reads only the next row; when there is none, _isLoaded becomes false and the other
            // fields keep their values.
            if (rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                } catch {
                    _isLoaded = false;
                    throw;
                }
            } else
                _isLoaded = false;
            // Passing false lets the caller keep reading further rows from the same reader; the
            // single-argument overload always disposes it, even when no row was read.
            if(closeReader)
                rdr.Dispose();
        }
	}
}
