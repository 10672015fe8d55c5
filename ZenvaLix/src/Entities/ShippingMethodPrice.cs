using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.Extensions;
using SubSonic.Repository;
using SubSonic.Schema;

namespace ZenvaLix.Entities {
    /// <summary>
    /// This is an ActiveRecord class which wraps the zenvaLix_ShippingMethodPrice table.
    /// </summary>
    public class ShippingMethodPrice : IActiveRecord {
        #region Built-in testing
        /// <summary>
        /// Shared by every instance: once _testRepo exists, all test-mode instances and GetRepo
        /// calls see the same item list until ResetTestRepo runs.
        /// </summary>
        private static IList<ShippingMethodPrice> TestItems;
        static TestRepository<ShippingMethodPrice> _testRepo;
        public bool TestMode = false;
        private IRepository<ShippingMethodPrice> _repo;
        /// <summary>
        /// Static and filled by the first instance from its repository, so every later instance
        /// reads the column list captured then, even if a different connection string is used
        /// afterwards.
        /// </summary>
        private static SubSonic.Schema.ITable tbl;
        public static void ResetTestRepo() {
            /*
             * this method resets the built-in repository
             * */
            _testRepo = null;
            // Clearing first forces SetTestRepo to build a fresh repository, because SetTestRepo
            // only creates one when the field is null.
            SetTestRepo();
        }
        //Called from init, if we're in test mode
        private static void SetTestRepo() {
            if (_testRepo == null)
                _testRepo = new TestRepository<ZenvaLix.Entities.ShippingMethodPrice>(new ZenvaLixDB());
        }
        //this is an internal helper to setup data for tests
        public static void Setup(List<ShippingMethodPrice> testlist) {
            SetTestRepo();
            // Replaces the whole item list, so items added earlier through the other Setup
            // overloads are discarded.
            _testRepo._items = testlist;
        }
        //this is an internal helper to setup data for tests
        public static void Setup(ShippingMethodPrice item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        //this allows a developer to quickly set up a test without data using "<generatedClass>.Setup(5)" for testing with 5 preset items
        public static void Setup(int testItems) {
            SetTestRepo();
            // Zero or a negative count adds nothing but still creates the repository.
            for (int i = 0; i < testItems; i++) {
                // Each item runs Init, so in test mode the constructor reads and may create the
                // same static repository it is being added to.
                ShippingMethodPrice item = new ShippingMethodPrice();
                _testRepo._items.Add(item);
            }
        }
        #endregion

        #region ctors
        private bool _isNew;
        private bool _isLoaded;
        public void SetIsLoaded(bool isLoaded) {
            _isLoaded = isLoaded;
        }

        private List<SubSonic.Schema.IColumn> _dirtyColumns;

        //track if this is new or not
        public bool IsNew() {
            return _isNew;
        }

        //used to set IsNew, not something we recommend for use
        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }
        //true if this object has been successfully loaded via a Load call.
        public bool IsLoaded() {
            return _isLoaded;
        }
        public bool IsDirty() {
            // Any setter call marks its column, even when the new value equals the old one, so
            // this can be true for a record whose data has not changed.
            return _dirtyColumns.Count > 0;
        }

        /// <summary>
        /// Gets a value indicating which fields are dirty.		
        /// </summary>
        /// <returns></returns>
        public List<SubSonic.Schema.IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }
        private ZenvaLixDB _db;

        /// <summary>
        /// The instance uses a database built from the given connection string and provider
        /// name; a null or empty connection string uses ZenvaLixDB.Instance.
        /// </summary>
        public ShippingMethodPrice(string connectionString, string providerName) {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init() {
            // Test mode is chosen only by a connection string equal to "test" in any letter case;
            // everything else goes to the real repository.
            TestMode = _db.DataProvider.ConnectionString.Equals("test",
                StringComparison.InvariantCultureIgnoreCase);
            // Must be created before any property setter runs, because every setter adds to this
            // list.
            _dirtyColumns = new List<SubSonic.Schema.IColumn>();

            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonic.Repository.SubSonicRepository<ShippingMethodPrice>(_db);
            }

            // Only the first instance to reach this line fills the static table; later instances
            // reuse it.
            if (tbl == null) {
                tbl = _repo.GetTable();
            }

            // Every constructed object starts as new, so Save inserts unless Load or SetIsNew
            // changes this flag.
            _isNew = true;
        }

        /// <summary>
        /// Creates a new ShippingMethodPrice instance.
        /// </summary>
        public ShippingMethodPrice() {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<SubSonic.Schema.IColumn> Columns {
            get { return tbl.Columns; }
        }

        /// <summary>
        /// Load an object from the database based on an expression e.g. to find the record with primary key of 25, pass a lambda like x => x.Id == 25
        /// </summary>
        /// <param name="expression">A lambda expression e.g. x => x.Id == 5 </param>
        public ShippingMethodPrice(Expression<Func<ShippingMethodPrice, bool>> expression) : this() {
            // Runs after this() so _repo and tbl exist; a record that isn't found leaves IsLoaded
            // false and IsNew true, and a later Save inserts.
            _isLoaded = _repo.Load(this, expression);
        }
        /// <summary>
        /// Returns a Repository of our object.
        /// </summary>
        internal static IRepository<ShippingMethodPrice> GetRepo(string connectionString, string providerName) {
            // Every static query, page, exists and bulk delete call passes through here, so the
            // license check runs before each of them.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            // A null or empty connection string falls back to the default database, and then
            // providerName is ignored.
            var _db = string.IsNullOrEmpty(connectionString) ? new ZenvaLixDB() : new ZenvaLixDB(connectionString, providerName);
            IRepository<ShippingMethodPrice> rep;
            // This reads TestMode from the database object, while instances read their own field
            // set in Init from the connection string.
            if (_db.TestMode) {
                SetTestRepo();
                rep = _testRepo;
            } else {
                rep = new SubSonic.Repository.SubSonicRepository<ShippingMethodPrice>(_db);
            }
            return rep;
        }
        /// <summary>
        /// Returns a Repository of our object.
        /// </summary>
        internal static IRepository<ShippingMethodPrice> GetRepo() {
            return GetRepo("", "");
        }

        /// <summary>
        /// Load an object from the database based on an expression e.g. to find the record with primary key of 25, pass a lambda like x => x.Id == 25
        /// </summary>
        /// <param name="expression">A lambda expression e.g. x => x.Id == 5 </param>
        /// <returns></returns>
        public static ShippingMethodPrice SingleOrDefault(Expression<Func<ShippingMethodPrice, bool>> expression) {
            var rep = GetRepo();
            var query = rep.Find(expression);
            // Count runs the query once and ToList runs it again, loading every match just to
            // return the first; with no match the result is null.
            var results = query.Count() > 0 ? query.ToList()[0] : null;
            if (results != null) {
                results.SetIsLoaded(true);
                results.SetIsNew(false);
            }
            return results;

        }

        /// <summary>
        /// Load an object from the database based on an expression e.g. to find the record with primary key of 25, pass a lambda like x => x.Id == 25
        /// </summary>
        /// <param name="expression">A lambda expression e.g. x => x.Id == 5 </param> 
        /// <param name="connectionString">The connection string</param>
        /// <param name="providerName">The provider name</param>
        /// <returns></returns>
        public static ShippingMethodPrice SingleOrDefault(Expression<Func<ShippingMethodPrice, bool>> expression, string connectionString, string providerName) {
            var rep = GetRepo(connectionString, providerName);
            var query = rep.Find(expression);
            var results = query.Count() > 0 ? query.ToList()[0] : null;
            if (results != null) {
                results.SetIsLoaded(true);
                results.SetIsNew(false);
            }
            return results;
        }
        /// <summary>
        ///  Return a boolean indicator of whether or not the result of a lambda expression e.g. x => x.Id == 2 is true
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="connectionString"></param>
        /// <param name="providerName"></param>
        /// <returns></returns>
        public static bool Exists(Expression<Func<ShippingMethodPrice, bool>> expression, string connectionString, string providerName) {
            // The filter is applied to the IQueryable from GetAll, so it can be handed to the
            // provider rather than run over loaded rows.
            return (All(connectionString, providerName).Any(expression));
        }
        /// <summary>
        /// Return a boolean indicator of whether or not the result of a lambda expression e.g. x => x.Id == 2 is true
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static bool Exists(Expression<Func<ShippingMethodPrice, bool>> expression) {
            return (All().Any(expression));
        }

        /// <summary>
        /// Return an IEnumerable list of results of a lambda expression e.g. x => x.Id == 2
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>IEnumerable list of results of a lambda expression</returns>
        public static IList<ShippingMethodPrice> Find(Expression<Func<ShippingMethodPrice, bool>> expression) {
            var rep = GetRepo();
            // ToList runs the query now; an empty match gives an empty list, not null.
            return rep.Find(expression).ToList<ShippingMethodPrice>();
        }

        /// <summary>
        /// Return an IEnumerable list of results of a lambda expression e.g. x => x.Id == 2
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="connectionString"></param>
        /// <param name="providerName"></param>
        /// <returns>IEnumerable list of results of a lambda expression</returns>
        public static IList<ShippingMethodPrice> Find(Expression<Func<ShippingMethodPrice, bool>> expression, string connectionString, string providerName) {
            var rep = GetRepo(connectionString, providerName);
            return rep.Find(expression).ToList<ShippingMethodPrice>();
        }


        /// <summary>
        /// Returns an IQueryable list of ShippingMethodPrice
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="providerName"></param>
        /// <returns></returns>
        public static IQueryable<ShippingMethodPrice> All(string connectionString, string providerName) {
            // Nothing runs until the caller enumerates the result, and the license check has
            // already run by then.
            return GetRepo(connectionString, providerName).GetAll();
        }
        /// <summary>
        /// Returns an IQueryable list of ShippingMethodPrice
        /// </summary>
        /// <returns></returns>
        public static IQueryable<ShippingMethodPrice> All() {
            return GetRepo().GetAll();
        }

        /// <summary>
        /// Returns a paged collection of ShippingMethodPrice - For WebForms Projects
        /// </summary>
        /// <param name="sortBy">The name of the column to sort by</param>
        /// <param name="pageIndex">The index of the page, usually started from 0 or 1</param>
        /// <param name="pageSize">How many items there are on one page</param> 
        /// <param name="connectionString"></param>
        /// <param name="providerName"></param>
        /// <returns>A paged collection of ZenvaLix.Entities.ShippingMethodPrice</returns>
        public static SubSonic.Schema.PagedList<ShippingMethodPrice> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        /// <summary>
        /// Returns a paged collection of ShippingMethodPrice - For WebForms Projects
        /// </summary>
        /// <param name="sortBy">The name of the column to sort by</param>
        /// <param name="pageIndex">The index of the page, usually started from 0 or 1</param>
        /// <param name="pageSize">How many items there are on one page</param> 
        /// <returns>A paged collection of ZenvaLix.Entities.ShippingMethodPrice</returns>
        public static SubSonic.Schema.PagedList<ShippingMethodPrice> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }

        /// <summary>
        /// Returns a paged collection of ShippingMethodPrice - For WebForms Projects
        /// </summary>
        /// <param name="pageIndex">The index of the page, usually started from 0 or 1</param>
        /// <param name="pageSize">How many items there are on one page</param> 
        /// <param name="connectionString"></param>
        /// <param name="providerName"></param>
        /// <returns>A paged collection of ZenvaLix.Entities.ShippingMethodPrice</returns>
        public static SubSonic.Schema.PagedList<ShippingMethodPrice> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        /// <summary>
        /// Returns a paged collection of ShippingMethodPrice - For WebForms Projects
        /// </summary>
        /// <param name="pageIndex">The index of the page, usually started from 0 or 1</param>
        /// <param name="pageSize">How many items there are on one page</param> 
        /// <returns>A paged collection of ZenvaLix.Entities.ShippingMethodPrice</returns>
        public static SubSonic.Schema.PagedList<ShippingMethodPrice> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

        #endregion
        #region props
        public string KeyName() {
            return "ShippingMethodPriceId";
        }
        public object KeyValue() {
            return this.ShippingMethodPriceId;
        }
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value) {
                // Null and DBNull are ignored, so an Add that returns no key leaves the current
                // key unchanged; other values are converted to int before being set by reflection.
                this.GetType().GetProperty(this.KeyName()).SetValue(this, value.ChangeTypeTo<int>(), null);
            }

        }

        public override string ToString() {
            return this.ShippingMethodId.ToString();
        }

        public override bool Equals(object obj) {
            // Two records of this exact type are equal when their keys match, so unsaved records
            // that all still have key 0 compare equal; derived types fall back to reference
            // equality.
            if (obj != null && obj.GetType() == typeof(ShippingMethodPrice)) {
                ShippingMethodPrice compare = (ShippingMethodPrice)obj;
                return object.Equals(compare.KeyValue(), this.KeyValue());
            }
            return base.Equals(obj);
        }
        #endregion

        #region Descriptors
        public string DescriptorValue() {
            return this.ShippingMethodId.ToString();
        }

        public string DescriptorColumn() {
            return "ShippingMethodId";
        }

        public static string GetKeyColumn() {
            return "ShippingMethodPriceId";
        }

        public static string GetDescriptorColumn() {
            return "ShippingMethodId";
        }

    
        #endregion

        #region Readonly properties
        	
        /// <summary>
        /// Gets a collection of Currency objects related to a ShippingMethodPrice
        /// <para>Assuming FK's are set up, you can query directly on this collection but it you should only do this if you're just trying to do quick testing.</para>
        /// </summary>
        /// <returns>a collection of Currency objects that belong to this object</returns>
        public IQueryable<Currency> Currencies
        {
            get { 
                var repo = Currency.GetRepo();

                // Each read builds a new query against a new repository, and with it runs a new
                // license check.
                return repo.GetAll().Where(items=>items.CurrencyId == this._CurrencyId);
                
            }
        }
    	
        #endregion

        #region Mapped Readonly properties
        /// <summary>
        /// Gets a collection of PriceGroup objects related to a ShippingMethodPrice
        /// <para>Assuming FK's are set up, you can query directly on this collection but it you should only do this if you're just trying to do quick testing.</para>
        /// </summary>
        /// <returns>a collection of PriceGroup objects that belong to this object</returns>
        public IQueryable<PriceGroup> PriceGroups
        {
            get { 
                var repo = PriceGroup.GetRepo();

                return repo.GetAll().Where(items=>items.PriceGroupId == this._PriceGroupId);
                
            }
        }
    	
        /// <summary>
        /// Gets a collection of ShippingMethod objects related to a ShippingMethodPrice
        /// <para>Assuming FK's are set up, you can query directly on this collection but it you should only do this if you're just trying to do quick testing.</para>
        /// </summary>
        /// <returns>a collection of ShippingMethod objects that belong to this object</returns>
        public IQueryable<ShippingMethod> ShippingMethods
        {
            get { 
                var repo = ShippingMethod.GetRepo();

                return repo.GetAll().Where(items=>items.ShippingMethodId == this._ShippingMethodId);
                
            }
        }


        #endregion

        #region Columns
                
        int _ShippingMethodPriceId;
        public int ShippingMethodPriceId {
            get { return _ShippingMethodPriceId; }
            set {
                _ShippingMethodPriceId = value;
                // The column lookup goes through the static tbl, so setting a property needs a
                // constructed instance to have filled it first.
                SubSonic.Schema.IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ShippingMethodPriceId");
                // Checking by name keeps each column in the dirty list at most once, however many
                // times it is set.
                if (col != null && !_dirtyColumns.Any(x => x.Name==col.Name))
                    _dirtyColumns.Add(col);
            }
        }

                        
        int _ShippingMethodId;
        public int ShippingMethodId {
            get { return _ShippingMethodId; }
            set {
                _ShippingMethodId = value;
                SubSonic.Schema.IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ShippingMethodId");
                if (col != null && !_dirtyColumns.Any(x => x.Name==col.Name))
                    _dirtyColumns.Add(col);
            }
        }

                        
        int _PriceGroupId;
        public int PriceGroupId {
            get { return _PriceGroupId; }
            set {
                _PriceGroupId = value;
                SubSonic.Schema.IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "PriceGroupId");
                if (col != null && !_dirtyColumns.Any(x => x.Name==col.Name))
                    _dirtyColumns.Add(col);
            }
        }

                        
        decimal _Price;
        public decimal Price {
            get { return _Price; }
            set {
                _Price = value;
                SubSonic.Schema.IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Price");
                if (col != null && !_dirtyColumns.Any(x => x.Name==col.Name))
                    _dirtyColumns.Add(col);
            }
        }

                        
        int _CurrencyId;
        public int CurrencyId {
            get { return _CurrencyId; }
            set {
                _CurrencyId = value;
                SubSonic.Schema.IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "CurrencyId");
                if (col != null && !_dirtyColumns.Any(x => x.Name==col.Name))
                    _dirtyColumns.Add(col);
            }
        }

        #endregion

        #region column accessors
        public System.Data.Common.DbCommand GetUpdateCommand() {
            // In test mode an empty command from the provider is returned instead of a real update
            // statement.
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            return SubSonic.Extensions.Database.ToUpdateQuery<ShippingMethodPrice>(this, _db.Provider).GetCommand().ToDbCommand();
        }
        public System.Data.Common.DbCommand GetInsertCommand() {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            return SubSonic.Extensions.Database.ToInsertQuery<ShippingMethodPrice>(this, _db.Provider).GetCommand().ToDbCommand();
        }

        public System.Data.Common.DbCommand GetDeleteCommand() {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            return SubSonic.Extensions.Database.ToDeleteQuery<ShippingMethodPrice>(this, _db.Provider).GetCommand().ToDbCommand();
        }
        #endregion
        public void Update() {
            Update(_db.DataProvider);
        }
        public void Update(SubSonic.DataProviders.IDataProvider provider) {
            // With no dirty columns no update is sent at all.
            if (_dirtyColumns.Count > 0) {
                _repo.Update(this, provider);
            }
        }
        public void Add() {
            Add(_db.DataProvider);
        }
        public void Add(SubSonic.DataProviders.IDataProvider provider) {
            // The repository's return value becomes the key, so after an insert the object carries
            // the generated ShippingMethodPriceId.
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }
        public void Save() {
            Save(_db.DataProvider);
        }
        public void Save(SubSonic.DataProviders.IDataProvider provider) {
            // The choice depends only on _isNew, not on whether the key is set, so an object built
            // with the plain constructor is always inserted, even if its key matches an existing
            // row.
            if (_isNew) {
                Add(provider);
            } else {
                Update(provider);
            }
            // Set after the Add or Update, so if either throws the object stays new and a retry
            // inserts again.
            _isNew = false;
        }
        public void Delete(SubSonic.DataProviders.IDataProvider provider) {
            // Deletes by key value alone; the provider argument is not used.
            _repo.Delete(KeyValue());
        }
        public void Delete() {
            Delete(_db.DataProvider);
        }
        public static void Delete(Expression<Func<ShippingMethodPrice, bool>> expression) {
            var rep = GetRepo();
            // Removes every matching row in one call, with no instance state involved.
            rep.DeleteMany(expression);
        }
        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }
        public void Load(IDataReader rdr, bool closeReader) {
            // Only the first row is read; an empty reader leaves the object unloaded and still
            // new.
            if (rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                } catch {
                    // The flag is reset before rethrowing, so a failed mapping never leaves the
                    // object looking loaded.
                    _isLoaded = false;
                    throw;
                }
            } else
                _isLoaded = false;


            // The reader is disposed on the success and empty paths only; when mapping throws,
            // this line is not reached.
            if (closeReader)
                rdr.Dispose();

        }

        #region Relational properties
		
        private Currency _currency;
        /// <summary>
        /// Returns a Currency ActiveRecord object related to this ShippingMethodPrice
        /// 
        /// </summary>
        public Currency Currency
        {
            // The lookup goes through the Currencies query, which filters on the current
            // CurrencyId.
            get { return LazyLoader.Load(this._currency, () => Currencies.FirstOrDefault()); }
            // Only the id is copied; a null value throws here.
            set { this.CurrencyId = value.CurrencyId; }
        }
		
	
        #endregion
    
    }
}
