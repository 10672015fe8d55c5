/*
 * Maps rows of the AdminPage table to objects in the active-record style on top of SubSonic.
 * Instances carry their own repository and track which columns have been assigned, while the
 * static query methods go through a fresh repository that GetRepo builds on each call. Init
 * chooses between a shared in-memory TestRepository and a SubSonicRepository bound to the
 * instance's ZenvaLixDB, and the static table schema tbl is taken from whichever repository the
 * first constructed instance uses. Property setters record dirty columns, Save picks Add or Update
 * from the new flag, and Add writes the returned key back through SetKeyValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SubSonic.DataProviders;
using SubSonic.Repository;
using SubSonic.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Data.Common;
using SubSonic.Extensions;

using ZenvaLix.Licensing;
namespace ZenvaLix.Entities
{

    /// <summary>
/// Table: AdminPage
/// Primary Key: AdminPageId
/// </summary>

    public class AdminPage: IActiveRecord
    {

        #region Built-in testing
        static IList<AdminPage> TestItems=new List<AdminPage>();
        /// <summary>
        /// Shared by every instance and every static query running in test mode; SetTestRepo
        /// creates it lazily and only ResetTestRepo replaces it.
        /// </summary>
        static TestRepository<AdminPage> _testRepo;
        public bool TestMode=false;
        IRepository<AdminPage> _repo;

        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Static and filled by the first Init, so Columns, the property setters and the typed
        /// column accessors all read the schema of the first repository; before any instance is
        /// constructed it is null.
        /// </summary>
        static ITable tbl;

        /// <summary>
        /// Columns assigned through property setters since construction, with each name held at
        /// most once; Update makes no repository call while this is empty.
        /// </summary>
        List<IColumn> _dirtyColumns;
        ZenvaLixDB _db;

        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded=isLoaded;
        }
        static void SetTestRepo(){
            // The null-coalescing keeps an existing repository, so items added by earlier Setup
            // calls survive later instance construction.
            _testRepo=_testRepo ?? new TestRepository<AdminPage>(new ZenvaLixDB());
        }
        public static void ResetTestRepo(){
            // Clearing first forces SetTestRepo to build a new, empty repository and discards
            // everything seeded before.
            _testRepo=null;
            SetTestRepo();
        }
        public static void Setup(List<AdminPage> testlist){
            SetTestRepo();
            // Assigns the caller's list itself as the repository's item list, replacing whatever
            // was seeded earlier.
            _testRepo._items=testlist;
        }

        public static void Setup(AdminPage item){
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        /// <summary>
        /// Adds testItems default instances; zero or a negative count adds none. Each new instance
        /// runs Init against ZenvaLixDB.Instance.
        /// </summary>
        public static void Setup(int testItems)
        {
            SetTestRepo();
            for(int i=0;i<testItems;i++)
            {
                var item=new AdminPage();
                _testRepo._items.Add(item);
            }
        }

        public bool IsNew()
        {
            return _isNew;
        }
        public void SetIsNew(bool isNew){
            _isNew=isNew;
        }

        public bool IsLoaded()
        {
            return _isLoaded;
        }

        public bool IsDirty()
        {
            return _dirtyColumns.Count>0;
        }
        public List<IColumn> GetDirtyColumns(){
            return _dirtyColumns;
        }

        public AdminPage (string connectionString, string providerName) {
            // A null or empty connection string uses the shared ZenvaLixDB.Instance; anything else
            // builds a separate database from the given string and provider name.
            _db = (String.IsNullOrEmpty(connectionString))?ZenvaLixDB.Instance:new ZenvaLixDB(connectionString,providerName);
			Init();
		}

        void Init(){

            // Test mode holds only when the connection string is literally "test" in any letter
            // case, for example "TEST".
            TestMode=(_db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase));
            _dirtyColumns=new List<IColumn>();
            if(TestMode){
               SetTestRepo();
               _repo=_testRepo;
            }else{
                _repo=new SubSonicRepository<AdminPage>(_db);
            }
             if(tbl==null){
               tbl=_repo.GetTable();
            }
            // Every constructed instance starts as new, so Save inserts it unless a load or Add
            // clears the flag.
            _isNew=true;
        }

        public AdminPage () {
            _db = ZenvaLixDB.Instance;
            Init();
		}
        public IList<IColumn> Columns{
            get { return tbl.Columns; }
        }

        /// <summary>
        /// Runs the parameterless constructor first so _repo exists; _isLoaded then holds whatever
        /// the repository's Load reports for the expression.
        /// </summary>
        public AdminPage(Expression<Func<AdminPage, bool>> expression):this() {
			_isLoaded = _repo.Load(this, expression);				
		}

        /// <summary>
        /// Runs LicensingService.AuthenticateLicense on every call, then builds a new ZenvaLixDB,
        /// where an empty string gives new ZenvaLixDB() rather than Instance; test mode here comes
        /// from that database's TestMode.
        /// </summary>
        internal static IRepository<AdminPage> GetRepo(string connectionString, string providerName)
        {
            LicensingService.AuthenticateLicense();
            var _db=(String.IsNullOrEmpty(connectionString))?new ZenvaLixDB():new ZenvaLixDB(connectionString,providerName);

            IRepository<AdminPage> rep;

           
            if(_db.TestMode){

                SetTestRepo();
               
                rep=_testRepo;
            }else{
                rep=new SubSonicRepository<AdminPage>(_db);
            }

            return rep;

        }
        internal static IRepository<AdminPage> GetRepo()
        {
            return GetRepo("","");
        }

        /// <summary>
        /// Takes the first match when several rows match and marks it loaded and not new; returns
        /// null when nothing matches. Count and ToList each evaluate the query.
        /// </summary>
        public static AdminPage SingleOrDefault(Expression<Func<AdminPage, bool>> expression)
        {
            IRepository<AdminPage> rep=GetRepo();
            IQueryable<AdminPage> results= rep.Find(expression);
            AdminPage single=null;
            if(results.Count()>0){
                single=results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
                
            }            
            return single;
        }

        public static AdminPage SingleOrDefault(Expression<Func<AdminPage, bool>> expression, string connectionString, string providerName)
        {
            IRepository<AdminPage> rep=GetRepo(connectionString,providerName);
            IQueryable<AdminPage> results= rep.Find(expression);
            AdminPage single=null;
            if(results.Count()>0){
                single=results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }

        /// <summary>
        /// Applies the expression with Any over the full queryable from All, using the repository
        /// for the given connection.
        /// </summary>
        public static bool Exists(Expression<Func<AdminPage, bool>> expression, string connectionString, string providerName){
            return AdminPage.All(connectionString,providerName).Any<AdminPage>(expression);
        }
        
        public static bool Exists(Expression<Func<AdminPage, bool>> expression){
            return AdminPage.All().Any<AdminPage>(expression);
        }

        public static IList<AdminPage> Find(Expression<Func<AdminPage, bool>> expression) {
            IRepository<AdminPage> rep=GetRepo();

            return rep.Find(expression).ToList();
        }
        
        public static IList<AdminPage> Find(Expression<Func<AdminPage, bool>> expression, string connectionString, string providerName) {
            IRepository<AdminPage> rep=GetRepo(connectionString,providerName);

            return rep.Find(expression).ToList();
        }



        public static IQueryable<AdminPage> All(string connectionString, string providerName){
            return GetRepo(connectionString,providerName).GetAll();
        }

        public static IQueryable<AdminPage> All(){
            return GetRepo().GetAll();
        }

        /// <summary>
        /// Forwards the sort column, page index and page size unchanged to the repository's
        /// GetPaged.
        /// </summary>
        public static PagedList<AdminPage> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName){
            return GetRepo(connectionString,providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<AdminPage> GetPaged(string sortBy, int pageIndex, int pageSize){
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        
        public static PagedList<AdminPage> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName){
            return GetRepo(connectionString,providerName).GetPaged(pageIndex, pageSize);
        }
        
        public static PagedList<AdminPage> GetPaged(int pageIndex, int pageSize){
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        #endregion
        #region Props

          
        public int AdminPageId
        {
            get { return _AdminPageId; }
            set
            {
                // Assigning marks the column dirty even when the value is unchanged; the Any check
                // on the name keeps repeated assignments from adding it twice.
                _AdminPageId = value;
                var col=tbl.Columns.SingleOrDefault(x => x.Name=="AdminPageId");
                if(col!=null && !_dirtyColumns.Any(x=>x.Name==col.Name)) 
                    _dirtyColumns.Add(col);
            }
        }
        
        
        public  string FullName
        {
            get { return _FullName; }
            set
            {
                _FullName = value;
                var col=tbl.Columns.SingleOrDefault(x => x.Name=="FullName");
                if(col!=null && !_dirtyColumns.Any(x=>x.Name==col.Name)) 
                    _dirtyColumns.Add(col);
            }
        }
        

        #endregion



        public DbCommand GetUpdateCommand() {
            // In test mode an empty provider command is returned instead of generated SQL.
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetInsertCommand() {
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }
		    return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetDeleteCommand() {
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }
		    return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }
          
          
        public string KeyName()
        { 
            return "AdminPageId"; 
        }
        public object KeyValue()
        { 
            return this.AdminPageId;
        }
        
         /// <summary>
         /// Null and DBNull are ignored, leaving the key unchanged; otherwise the value is
         /// converted with ChangeTypeTo&lt;int&gt; and set by reflection on the property named by
         /// KeyName, so a long 42 from an insert becomes the int 42.
         /// </summary>
         public void SetKeyValue(object value)
            {
                if (value != null && value!=DBNull.Value) {
                    var setter = this.GetType().GetProperty(this.KeyName());
                    var val = value.ChangeTypeTo<int>();
                    setter.SetValue(this, val, null);
                }
            } 
        public override string ToString()
            {
                // Returns an empty string when FullName is null.
                return this.FullName ?? String.Empty;
            }
        
        public override bool Equals(object obj)
            {
                // Only an exact AdminPage compares by key, so two unsaved instances that both hold
                // key 0 are equal; any other object falls back to reference equality.
                if(obj != null && obj.GetType()==typeof(AdminPage)){
                    var compare=(AdminPage)obj;
                    return compare.KeyValue().Equals(this.KeyValue());
                }
                return base.Equals(obj);
            }

        public string DescriptorValue()
            {
                return this.FullName.ToString();
            }

        public string DescriptorColumn()
            {
                return "FullName";
            }

        public static string GetKeyColumn()
            {
                return "AdminPageId";
            }

        public static string GetDescriptorColumn()
            {
                return "FullName";
            }
	
		#region Foreign Keys

			
        /// <summary>
        /// Builds a new AdminTab repository on each access and returns a deferred query filtered on
        /// this instance's key field.
        /// </summary>
        public IQueryable<AdminTab> AdminTabs {
		    get {                
                var repo= AdminTab.GetRepo();
                return repo.GetAll().Where(items=>items.AdminPageId==_AdminPageId);
            }
        }
	
		#endregion

		#region ActiveRecord methods
        public void Update()
        {
            Update(_db.DataProvider);
        }
        public void Update(IDataProvider provider)
        {
            // Skips the repository call when no setter has run since construction.
            if(_dirtyColumns.Count>0){                
                _repo.Update(this,provider);
            }
              
        }
        public void Add()
        {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider)
        {
            // The repository's return value is taken as the new key and stored through SetKeyValue
            // before the instance stops counting as new.
            SetKeyValue(_repo.Add(this,provider));
            this._isNew=false;
        }

        public void Save(){
            Save(_db.DataProvider);
        } 
        public void Save(IDataProvider provider){

            // New instances go through Add and others through Update, and either way the instance
            // is no longer new afterwards.
            if(this._isNew){
                      Add(provider);
                  }else{
                      Update(provider);
             } 
            this._isNew=false;
        }

        public void Delete(IDataProvider provider) {
            // Deletes by the current key value, so an instance whose key was never set targets key
            // 0.
            _repo.Delete(KeyValue());
        }
        public void Delete(){
            this.Delete(_db.DataProvider);
        }  
        /// <summary>
        /// Removes every row matching the expression in one repository call, through a fresh
        /// repository from GetRepo.
        /// </summary>
        public static void Delete(Expression<Func<AdminPage,bool>> expression) {
            IRepository<AdminPage> rep=GetRepo();
		    rep.DeleteMany(expression);
        }
        #endregion

        #region Saveable



        /// <summary>
        /// Loads a record from an IDataReader if it is Read()able
        /// </summary>
        public void Load(IDataReader rdr) {
           // This overload always closes the reader after attempting to read one row.
           Load(rdr,true);
        }
        public void Load(IDataReader rdr,bool closeReader) {
            // Reads at most one row; with no row, _isLoaded becomes false and the fields keep
            // their current values.
            if (rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew=false;
                    _isLoaded=true;
                } catch {
                    _isLoaded=false;
                    throw;
                }
            } else {
                _isLoaded=false;
            }

            if (closeReader)
                rdr.Dispose();
        }
        #endregion

        #region Typed Columns
        
        

        /// <summary>
        /// Reads position 0 of the static schema, so it depends on the table's column order and
        /// needs an instance to have been constructed first.
        /// </summary>
        public static IColumn AdminPageIdColumn
        {
            get { return tbl.Columns[0]; }
        }
        
        
        
        public static IColumn FullNameColumn
        {
            // Reads position 1 of the same static schema, under the same column-order and
            // construction conditions as AdminPageIdColumn.
            get { return tbl.Columns[1]; }
        }

        #endregion
        #region Columns Properties
        
        
        
        private int _AdminPageId;
        private string _FullName;
        #endregion

    }
}
