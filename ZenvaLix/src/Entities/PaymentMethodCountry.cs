/*
 * Maps one payment-method-to-country link row and gives it active-record persistence: static
 * methods build a repository per call to query, page, test or bulk-delete rows, while each
 * instance keeps its own repository for saving and deleting itself. The repository is a shared
 * static test repository when the connection string is "test" and a SubSonic repository otherwise.
 * The column setters record changed columns so that Update writes only when something changed.
 * Save picks Add or Update from the new flag, which Add, Load and Save clear. Identity, equality,
 * ToString and the descriptor all use CountryId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using SubSonic.DataProviders;
using SubSonic.Repository;
using SubSonic.Schema;
using System.Linq;
using SubSonic.Extensions;
using System.Data.Common;
using SubSonic.Query;

namespace ZenvaLix.Entities{
    public class PaymentMethodCountry : IActiveRecord{
        public bool TestMode = false;
        static IList<PaymentMethodCountry> TestItems;
        /// <summary>
        /// One test repository shared by all instances and static calls in test mode; the Setup
        /// overloads seed its items, and ResetTestRepo swaps in a fresh, empty one.
        /// </summary>
        static TestRepository<PaymentMethodCountry> _testRepo;
        IRepository<PaymentMethodCountry> _repo;
        /// <summary>
        /// The null-coalescing assignment creates the repository only once, so repeated calls keep
        /// the items seeded so far.
        /// </summary>
        static void SetTestRepo(){
            _testRepo = _testRepo ?? new TestRepository<PaymentMethodCountry>(new ZenvaLixDB());
        }
        public static void ResetTestRepo(){
            _testRepo = null;
            SetTestRepo();
        }
        /// <summary>
        /// Replaces the test items with the caller's list itself, so later Adds to that list show
        /// up in the repository too.
        /// </summary>
        public static void Setup(List<PaymentMethodCountry> testlist){
            SetTestRepo();
            _testRepo._items = testlist;
        }
        public static void Setup(PaymentMethodCountry item){
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        /// <summary>
        /// Appends the given number of default-constructed rows; zero or a negative count adds
        /// nothing.
        /// </summary>
        public static void Setup(int testItems){
            SetTestRepo();
            for(int i=0;i<testItems;i++){
                var itm = new PaymentMethodCountry();
                _testRepo._items.Add(itm);
            }
        }
        /// <summary>
        /// Table schema cached statically by the first instance's Init and then reused by every
        /// instance for Columns and dirty tracking.
        /// </summary>
        static ITable tbl;
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Columns whose setters ran since construction, each held once by name; a non-empty list
        /// is what IsDirty and Update test.
        /// </summary>
        List<IColumn> _dirtyColumns;
        ZenvaLixDB _db;
        public bool IsNew(){
            return _isNew;
        }
        public void SetIsNew(bool isNew){
            _isNew = isNew;
        }
        public void SetIsLoaded(bool isLoaded){
            _isLoaded = isLoaded;
        }
        public bool IsLoaded(){
            return _isLoaded;
        }
        public bool IsDirty(){
            return _dirtyColumns.Count > 0;
        }
        public List<IColumn> GetDirtyColumns(){
            return _dirtyColumns;
        }
        /// <summary>
        /// A null or empty connection string reuses the shared ZenvaLixDB.Instance; any other value
        /// builds a separate database object with the given provider.
        /// </summary>
        public PaymentMethodCountry(string connectionString, string providerName){
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();

        }

        void Init(){
            // Test mode is chosen by the connection string alone, matched against "test" without
            // regard to case, and it decides which repository this instance writes through.
            this.TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if(this.TestMode){
                SetTestRepo();
                _repo = _testRepo;
            }else{
                _repo = new SubSonicRepository<PaymentMethodCountry>(_db);
            }
            // Only the first instance fetches the table, so every later one relies on this static
            // copy.
            if(tbl == null){
                tbl = _repo.GetTable();
            }
            // Every fresh instance counts as new until Add, Save or a successful Load clears the
            // flag, so Save inserts it by default.
            _isNew = true;

        }
        public PaymentMethodCountry(){
            _db = ZenvaLixDB.Instance;
            Init();
        }
        public IList<IColumn> Columns { get { return tbl.Columns; } }

        /// <summary>
        /// Runs the default constructor first so _repo exists, then fills this object from the
        /// first row matching the expression; IsLoaded tells whether a row was found.
        /// </summary>
        public PaymentMethodCountry(Expression<Func<PaymentMethodCountry, bool>> expression)
            :this(){
                _isLoaded = _repo.Load(this, expression);
        }

        internal static IRepository<PaymentMethodCountry> GetRepo(string connectionString, string providerName){
            // Runs before any repository is built, so every static query, paging and delete call
            // passes through it first.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            // An empty or null connection string falls back to the default ZenvaLixDB settings.
            if (String.IsNullOrEmpty(connectionString))
                db = new ZenvaLixDB();
            else
                db = new ZenvaLixDB(connectionString, providerName);

            IRepository<PaymentMethodCountry> _repo;

            // Unlike instances, which test the connection string, static calls read TestMode from
            // the database object they just created.
            if (db.TestMode){
                SetTestRepo();
                _repo = _testRepo;
            }else{
                _repo = new SubSonicRepository<PaymentMethodCountry>(db);
            }
            return _repo;
        }
        internal static IRepository<PaymentMethodCountry> GetRepo(){
            return GetRepo("", "");
        }
        /// <summary>
        /// Returns the first match, or null when nothing matches; several matches do not throw, and
        /// only the returned object is marked loaded.
        /// </summary>
        public static PaymentMethodCountry SingleOrDefault(Expression<Func<PaymentMethodCountry, bool>> expression){
            var _repo = GetRepo();
            var results = _repo.Find(expression);
            PaymentMethodCountry single = null;
            if(results.Count()>0){
                single = results.ToList<PaymentMethodCountry>()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }

        public static PaymentMethodCountry SingleOrDefault(Expression<Func<PaymentMethodCountry, bool>> expression, string connectionString, string providerName){
            var _repo = GetRepo(connectionString, providerName);
            var results = _repo.Find(expression);
            PaymentMethodCountry single = null;
            if(results.Count()>0){
                single = results.ToList<PaymentMethodCountry>()[0];
                single.SetIsLoaded(true);
            }

            return single;
        }
        /// <summary>
        /// Queries the full set from the chosen repository and applies the expression through Any,
        /// so the check is a yes or no with no rows built into objects here.
        /// </summary>
        public static bool Exists(Expression<Func<PaymentMethodCountry, bool>> expression, string connectionString, string providerName){

            return All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(Expression<Func<PaymentMethodCountry, bool>> expression){

            return All().Any(expression);
        }
        public static IList<PaymentMethodCountry> Find(Expression<Func<PaymentMethodCountry, bool>> expression){
            var _repo = GetRepo();
            return _repo.Find(expression).ToList();
        }

        public static IList<PaymentMethodCountry> Find(Expression<Func<PaymentMethodCountry, bool>> expression, string connectionString, string providerName){
            var _repo = GetRepo(connectionString, providerName);
            return _repo.Find(expression).ToList();
        }

        public static IQueryable<PaymentMethodCountry> All(string connectionString, string providerName){
            return GetRepo(connectionString, providerName).GetAll();
        }
        public static IQueryable<PaymentMethodCountry> All(){
            return GetRepo().GetAll();
        }
        /// <summary>
        /// Paging is handed straight to the repository; sortBy names the column to order by.
        /// </summary>
        public static PagedList<PaymentMethodCountry> GetPaged(string sortBy, int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<PaymentMethodCountry> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<PaymentMethodCountry> GetPaged(int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<PaymentMethodCountry> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        public string KeyName(){
            return "CountryId";
        }
        public object KeyValue(){
            return this.CountryId;
        }
        /// <summary>
        /// Null and DBNull are ignored and leave the key as it was. Any other value is converted to
        /// int and set on the property named by KeyName through reflection; for example, a returned
        /// long 12 sets CountryId to 12 and marks that column dirty.
        /// </summary>
        public void SetKeyValue(object value){
            if(value != null && value != DBNull.Value){
                var settable =  value.ChangeTypeTo<int>();
                this.GetType().GetProperty(KeyName()).SetValue(this, settable, null);
            }
        }
        public override string ToString(){
            return this.CountryId.ToString();
        }
        public override bool Equals(object obj){
            // A null obj is not equal. Two links with the same
            // CountryId but different payment methods compare equal.
            if(obj != null && obj.GetType() == typeof(PaymentMethodCountry)) {
                var compare = (PaymentMethodCountry)obj;
                return object.Equals(compare.KeyValue(), this.KeyValue());
            } else
                return base.Equals(obj);
        }
        /// <summary>
        /// The descriptor is the same CountryId as the key, so a display value shows the country
        /// id, not the payment method.
        /// </summary>
        public string DescriptorValue() {
            return this.CountryId.ToString();
        }
        public string DescriptorColumn(){
            return "CountryId";
        }
        public static string GetKeyColumn(){
            return "CountryId";
        }
        public static string GetDescriptorColumn() {
            return "CountryId";
        }
        #region Foreign Keys

        /// <summary>
        /// Builds a fresh query on each read through Country's own repository, filtered to this
        /// row's CountryId; nothing is cached on this object.
        /// </summary>
        public IQueryable<Country> Countries {
            get {
                var repo = Country.GetRepo();
                return repo.GetAll().Where(items => items.CountryId == this._CountryId);
            }
        }
        /// <summary>
        /// Same pattern as Countries, filtered on PaymentMethodId through PaymentMethod's
        /// repository.
        /// </summary>
        public IQueryable<PaymentMethod> PaymentMethods {
            get {
                var repo = PaymentMethod.GetRepo();
                return repo.GetAll().Where(items => items.PaymentMethodId == this._PaymentMethodId);
            }
        }
        #endregion

        #region Columns
        
        int _PaymentMethodId;
        public int PaymentMethodId {
            get {return _PaymentMethodId;}
            set {
                _PaymentMethodId = value;
                // The column is looked up by name in the cached schema; if the table has no such
                // column, the value still changes but is not tracked as dirty.
                IColumn col = this.Columns.SingleOrDefault(x=>x.Name=="PaymentMethodId");
                if(col!=null){
                    // Setting the same value again, or setting it twice, still leaves exactly one
                    // entry for the column.
                    if( !_dirtyColumns.Any (x=>x.Name == col.Name)){
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        int _CountryId;
        public int CountryId {
            get {return _CountryId;}
            set {
                _CountryId = value;
                IColumn col = this.Columns.SingleOrDefault(x=>x.Name=="CountryId");
                if(col!=null){
                    if( !_dirtyColumns.Any (x=>x.Name == col.Name)){
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        
        #endregion

        //simple save commands
        public DbCommand GetUpdateCommand(){
            // In test mode an empty command from the provider is returned, since there is no real
            // table to build SQL against.
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }else{
                return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }
        public DbCommand GetInsertCommand(){
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }else{
                return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }
        public DbCommand GetDeleteCommand(){
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }else{
                return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }

        public void Update() {
			Update(_db.DataProvider);
		}
        /// <summary>
        /// A clean object makes no call at all, so Update before any setter has run does nothing.
        /// </summary>
        public void Update(IDataProvider provider){
            //only run if we're dirty
            if(_dirtyColumns.Count>0){
                _repo.Update(this, provider);
            }
        }
        public void Add() {
			Add(_db.DataProvider);
		}
        /// <summary>
        /// The repository's return value is taken as the new key and written back through
        /// SetKeyValue, which sets CountryId and marks it dirty.
        /// </summary>
        public void Add(IDataProvider provider){
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;

        }

        public void Save(){
            Save(_db.DataProvider);
        }

        /// <summary>
        /// Dispatches on the new flag: new objects are inserted, others are updated only if dirty;
        /// either way the object counts as stored afterwards.
        /// </summary>
        public void Save(IDataProvider provider){
            if(_isNew){
                Add(provider);
            }else{
                Update(provider);
            }
            _isNew = false;
        }
        #region Destroy
        /// <summary>
        /// Deletion goes through this instance's repository by key value, which is the CountryId
        /// alone.
        /// </summary>
        public void Delete(IDataProvider provider){
            _repo.Delete(this.KeyValue());
        }
        public void Delete(){
            this.Delete(_db.DataProvider);
        }
        /// <summary>
        /// Bulk delete through a default repository, removing every row that matches the
        /// expression.
        /// </summary>
        public static void Delete(Expression<Func<PaymentMethodCountry, bool>> expression){
            var repo = GetRepo();
            repo.DeleteMany(expression);
        }

        #endregion
        #region Load from Reader
        public void Load(IDataReader rdr){
            Load(rdr, true);
        }
        /// <summary>
        /// Reads at most one row. If the reader has no row, the object stays as it was and is
        /// marked not loaded. A mapping failure marks it not loaded and rethrows. With closeReader
        /// true the reader is disposed once reading succeeds or finds nothing.
        /// </summary>
        public void Load(IDataReader rdr, bool closeReader){
            if(rdr.Read()){
                try{
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                }catch{
                    _isLoaded = false;
                    throw;
                }
            }else{
                _isLoaded = false;
            }

            if(closeReader)
                rdr.Dispose();
        }
        #endregion
    }
}
