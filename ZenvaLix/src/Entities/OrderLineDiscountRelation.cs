using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Repository;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities{
    /// <summary>
    /// This is an ActiveRecord class which wraps the OrderLineDiscountRelation table.
    /// </summary>
    [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_OrderLineDiscountRelation")]
    public class OrderLineDiscountRelation : SubSonic.Schema.IActiveRecord
    {
        #region Built-in testing
        static System.Collections.Generic.IList<OrderLineDiscountRelation> TestItems;

        /// <summary>
        /// Sets up an mock instance of this class for unit testing
        /// </summary>
        static TestRepository<OrderLineDiscountRelation> _testRepo;
        //You can enable or disable the test repo - good if you need to go to the database and test something
        // real quick
        public bool TestMode;

        /// <summary>
        /// The underlying repository this class uses
        /// </summary>
        IRepository<OrderLineDiscountRelation> _repo;

        /// <summary>
        /// Discards the in-memory test repository and creates a fresh one.
        /// </summary>
        public static void ResetTestRepo()
        {
            _testRepo = null;
            SetTestRepo();
        }

        /// <summary>
        /// Alters the Repo to use an in-memory list of objects. This is great for mocking up instances of OrderLineDiscountRelation for unit testing
        /// </summary>
        static void SetTestRepo()
        {
            _testRepo = _testRepo ?? new TestRepository<OrderLineDiscountRelation>(new ZenvaLixDB());
        }

        public static void Setup(List<OrderLineDiscountRelation> testlist)
        {
            SetTestRepo();
            _testRepo._items = testlist;
        }
        public static void Setup(OrderLineDiscountRelation item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        public static void Setup(int testItems)
        {
            SetTestRepo();
            for(int i=0;i<testItems;i++)
            {
                var itm = new OrderLineDiscountRelation();
            
                _testRepo._items.Add(itm);
            }
        }
        #endregion
        #region ctors
        static SubSonic.Schema.ITable tbl;
        bool _isNew;
        bool _isLoaded;
        public bool IsNew() {
            return _isNew;
        }
        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }
        public bool IsLoaded() {
            return _isLoaded;
        }
        public void SetIsLoaded(bool isLoaded) {
            _isLoaded = isLoaded;
        }
        System.Collections.Generic.List<SubSonic.Schema.IColumn> _dirtyColumns;
        public bool IsDirty(){
            return _dirtyColumns.Count > 0;
        }

        public System.Collections.Generic.List<SubSonic.Schema.IColumn> GetDirtyColumns(){
            return _dirtyColumns;
        }
        ZenvaLixDB _db;
        /// <summary>
        /// Binds to the given database; a null or empty connection string falls back to
        /// ZenvaLixDB.Instance just like the parameterless one.
        /// </summary>
        public OrderLineDiscountRelation(string connectionString, string providerName)
        {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
        void Init() {
            // Test mode is chosen per instance from the shared ZenvaLixDB connection string:
            // exactly "test", in any case, routes this record to the in-memory repository.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new System.Collections.Generic.List<SubSonic.Schema.IColumn>();
            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<OrderLineDiscountRelation>(_db);
            }
            // The table schema is cached statically from whichever repository the first instance
            // used, so every later instance and every property setter reads columns from that
            // first table.
            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            // A fresh instance counts as new, so Save inserts it until Load, SetIsNew(false) or a
            // first Save clears the flag.
            _isNew = true;
        }
       
        public OrderLineDiscountRelation()
        {
            _db = ZenvaLixDB.Instance;
            Init();
        }
        public System.Collections.Generic.IList<SubSonic.Schema.IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }
        /// <summary>
        /// Runs the parameterless constructor first so _repo exists before Load; IsLoaded reports
        /// whether the expression matched a row.
        /// </summary>
        public OrderLineDiscountRelation(System.Linq.Expressions.Expression<Func<OrderLineDiscountRelation,bool>> expression) : this() {
            _isLoaded = _repo.Load<OrderLineDiscountRelation>(this, expression);
        }
        #endregion
        #region Schema and Query Accessor
        internal static IRepository<OrderLineDiscountRelation> GetRepo(string connectionString, string providerName){
            // Every static lookup, query, page and bulk delete passes through here, so each one
            // checks the licence before touching a repository.
            LicensingService.AuthenticateLicense();

            //if they pass in a blank connection string and blank provider
            //try to use the ZenvaLixDB connection
            ZenvaLixDB db;
            // Only the connection string is tested; when it is null or empty the provider name is
            // ignored and the default ZenvaLixDB is used.
            if(String.IsNullOrEmpty(connectionString))
              db=new ZenvaLixDB();
            else{
              db = new ZenvaLixDB(connectionString, providerName);  
            }
            IRepository<OrderLineDiscountRelation> repo;
            // Here test mode comes from the new ZenvaLixDB, not from the instance flag, so static
            // queries and instance saves can reach different stores.
            if (db.TestMode) {
                SetTestRepo();
                repo = _testRepo;
            } else {
                repo = new SubSonicRepository<OrderLineDiscountRelation>(db);
            }
            return repo;
        }
        internal static IRepository<OrderLineDiscountRelation> GetRepo(){
          return GetRepo("","");
        }
        public static OrderLineDiscountRelation SingleOrDefault(System.Linq.Expressions.Expression<System.Func<OrderLineDiscountRelation, bool>> expression) {     
          var repo = GetRepo();
          var result = repo.Find(expression);
          OrderLineDiscountRelation single=null;
          // Count() runs the query once and ToList() runs it again; only the first match is
          // returned, so more than one match does not raise an error.
          if (result.Count() > 0) {
              single = result.ToList()[0];
              single.SetIsLoaded(true);
          }
          return single;
        }
        public static OrderLineDiscountRelation SingleOrDefault(System.Linq.Expressions.Expression<System.Func<OrderLineDiscountRelation, bool>> expression, string connectionString, string providerName) {     
          var repo = GetRepo(connectionString,providerName);
          var result = repo.Find(expression);
          OrderLineDiscountRelation single=null;
          if (result.Count() > 0) {
              single = result.ToList()[0];
              single.SetIsLoaded(true);
          }
          return single;
        }
        
        public static bool Exists(System.Linq.Expressions.Expression<Func<OrderLineDiscountRelation,bool>> expression,string connectionString, string providerName){
            // Builds a repository with the licence check, then asks the queryable whether any row
            // matches.
            return OrderLineDiscountRelation.All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(System.Linq.Expressions.Expression<Func<OrderLineDiscountRelation,bool>> expression){
            return OrderLineDiscountRelation.All().Any(expression);
        }
        public static IList<OrderLineDiscountRelation> Find(System.Linq.Expressions.Expression<System.Func<OrderLineDiscountRelation, bool>> expression) {
            
            var repo = GetRepo();
            return repo.Find(expression).ToList();
        }
        public static IList<OrderLineDiscountRelation> Find(System.Linq.Expressions.Expression<System.Func<OrderLineDiscountRelation, bool>> expression, string connectionString, string providerName) {
            
            var repo = GetRepo(connectionString,providerName);
            return repo.Find(expression).ToList();
        }
        public static System.Linq.IQueryable<OrderLineDiscountRelation> All(string connectionString, string providerName){
          return GetRepo(connectionString, providerName).GetAll();
        }
        
        public static System.Linq.IQueryable<OrderLineDiscountRelation> All(){
          return GetRepo().GetAll();
        }
        public static SubSonic.Schema.PagedList<OrderLineDiscountRelation> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy,pageIndex,pageSize);
       }
       
        public static SubSonic.Schema.PagedList<OrderLineDiscountRelation> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy,pageIndex,pageSize);
        }
        
        public static SubSonic.Schema.PagedList<OrderLineDiscountRelation> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex,pageSize);
       }
       
        public static SubSonic.Schema.PagedList<OrderLineDiscountRelation> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex,pageSize);
        }
        #endregion
        #region Props
          
        /// <summary>
        /// Gets or sets the OrderLineDiscountRelationId.
        /// </summary>
        /// <value>The OrderLineDiscountRelation Id.</value>
        public int OrderLineDiscountRelationId
        {
            get
            { 
              return _OrderLineDiscountRelationId;
            }
            set {
                // Every assignment, even to the value already held, marks the column dirty, so
                // Update will write it.
                _OrderLineDiscountRelationId = value;
                //only put this guy in the list if it isn't already there.
                
                var col = tbl.Columns.SingleOrDefault(x=>x.Name=="OrderLineDiscountRelationId");
                if (col != null) {
                    // Matching on the column name keeps each column in the dirty list at most
                    // once, however often it is set.
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name))
                        this._dirtyColumns.Add(col);
                }
            }
        }
        int _OrderLineDiscountRelationId;

        
          
        /// <summary>
        /// Gets or sets the DiscountId.
        /// </summary>
        /// <value>The DiscountId.</value>
        public int DiscountId
        {
            get
            { 
              return _DiscountId;
            }
            set {
                _DiscountId = value;
                //only put this guy in the list if it isn't already there.
                
                var col = tbl.Columns.SingleOrDefault(x=>x.Name=="DiscountId");
                if (col != null) {
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name))
                        this._dirtyColumns.Add(col);
                }
            }
        }
        int _DiscountId;

        
          
        /// <summary>
        /// Gets or sets the OrderLineId.
        /// </summary>
        /// <value>The OrderLineId.</value>
        public int OrderLineId
        {
            get
            { 
              return _OrderLineId;
            }
            set {
                _OrderLineId = value;
                //only put this guy in the list if it isn't already there.
                
                var col = tbl.Columns.SingleOrDefault(x=>x.Name=="OrderLineId");
                if (col != null) {
                    if (!this._dirtyColumns.Any(x => x.Name == col.Name))
                        this._dirtyColumns.Add(col);
                }
            }
        }
        int _OrderLineId;

        #endregion
        #region ObjectDataSource support
        
        /// <summary>
        /// Builds the update command for this record, can be used with the Object Data Source
        /// </summary>
        public DbCommand GetUpdateCommand(){
          // In test mode an empty command from the provider is returned instead of a built query.
          if (TestMode) {
              return _db.DataProvider.CreateCommand();
          }
          return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        /// <summary>
        /// Builds the insert command for this record, can be used with the Object Data Source
        /// </summary>
        public DbCommand GetInsertCommand(){
          if (TestMode) {
              return _db.DataProvider.CreateCommand();
          }
          return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        /// <summary>
        /// Builds the delete command for this record, can be used with the Object Data Source
        /// </summary>
        public DbCommand GetDeleteCommand(){
          if (TestMode) {
              return _db.DataProvider.CreateCommand();
          }
          return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        #endregion
        #region Saving/Deleting
        /// <summary>
        /// Updates any loaded properties of this object.
        /// </summary>
        public void Update() {
            Update(_db.DataProvider);
        }
        /// <summary>
        /// Updates any loaded properties of this object.
        /// </summary>
        public void Update(IDataProvider provider) {
            // An object with no assigned properties is not written at all; no round trip is made.
            if(_dirtyColumns.Count>0)
            {
                _repo.Update(this,provider);
            }
        }
        /// <summary>
        /// Inserts a record, can be used with the Object Data Source
        /// </summary>
        public void Add() {
            Add(_db.DataProvider);
        }
        /// <summary>
        /// Inserts a record, can be used with the Object Data Source
        /// </summary>
        public void Add(IDataProvider provider){
            var newKey = _repo.Add(this,provider);
            // The key returned by the repository is written back so KeyValue and Delete work on
            // the newly inserted row.
            SetKeyValue(newKey);
            _isNew = false;
        }
        
        /// <summary>
        /// Saves the object to the database, whether it's new or not
        /// </summary>
        public void Save() {
            Save(_db.DataProvider);
        }
        /// <summary>
        /// Saves the object to the database, whether it's new or not
        /// </summary>
        public void Save(IDataProvider provider){
          // The insert-or-update choice rests only on _isNew, not on whether the key is zero.
          if (_isNew) {
                Add(provider);
            } else {
                Update(provider);
            }
          // Cleared after either branch, so a second Save on the same object updates instead of
          // inserting again.
          _isNew = false;
        }
        /// <summary>
        /// Deletes this record from the database by its key value.
        /// </summary>
        public void Delete(SubSonic.DataProviders.IDataProvider provider) {
            // The provider argument is not used; deletion goes through this instance's repository
            // by key value alone.
            _repo.Delete(KeyValue());
        }
        /// <summary>
        /// Deletes this record from the database by its key value.
        /// </summary>
        public void Delete() {
            this.Delete(_db.DataProvider);
        }
        /// <summary>
        /// Deletes the records matching the expression from the database.
        /// </summary>
        public static void Delete(System.Linq.Expressions.Expression<System.Func<OrderLineDiscountRelation, bool>> expression) {
          var repo = GetRepo();
            // Goes through GetRepo, so it uses the default connection and needs a valid licence,
            // whatever the instance's settings.
            repo.DeleteMany(expression);
        }
        #endregion
        #region Typed Columns
        
        public System.Linq.IQueryable<Entities.Discount> Discounts { 
            get {
                var discount_id_Column = Discount.GetRepo();
                // Captures the current DiscountId when enumerated; a later change to DiscountId
                // affects queries not yet run.
                return discount_id_Column.GetAll().Where(items => items.DiscountId == _DiscountId);
            }
        }
        public System.Linq.IQueryable<Entities.OrderLine> OrderLines { 
            get {
                var OrderLines_repo = OrderLine.GetRepo();
                return OrderLines_repo.GetAll().Where(items => items.OrderLineId == _OrderLineId);
            }
        }
        #endregion
        #region Utility Methods
        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }

        public void Load(IDataReader rdr, bool closeReader) {
            // An empty reader leaves the object marked new and not loaded, and no exception is
            // raised.
            if(rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew=false;
                    _isLoaded=true;
                } catch {
                    _isLoaded = false;
                    throw;
                }
            } else {
                _isLoaded = false;
            }
            // Closes the reader only when asked, so a caller passing false can read further rows.
            if(closeReader) rdr.Dispose();
        }

        /// <summary>
        /// Returns the Key name. Use this in generic code.
        /// </summary>
        /// <returns>string</returns>
        public string KeyName()
        {
            return "OrderLineDiscountRelationId";
        }
        /// <summary>
        /// Returns the Key value. Use this in generic code.
        /// </summary>
        /// <returns>object</returns>
        public object KeyValue()
        {
            return this.OrderLineDiscountRelationId;
        }
        
        /// <summary>
        /// Sets the Key value. Use this in generic code.
        /// </summary>
        public void SetKeyValue(object value){
            // Null and DBNull are ignored, so a repository that returns no key leaves
            // OrderLineDiscountRelationId unchanged.
            if(value!=null && value!=DBNull.Value)
                 this.GetType().GetProperty(this.KeyName()).SetValue(this, value.ChangeTypeTo<int>(), null);
        }
        
        public override string ToString()
        {
            // The descriptor column is shown, so different links to the same discount print the
            // same text.
            return  this.DiscountId.ToString();
        }
        public override bool Equals(object obj)
        {
            // Rows are equal when their keys are equal; two unsaved rows, both with key 0,
            // therefore compare equal.
            if(obj != null && obj.GetType()==typeof(OrderLineDiscountRelation))
            {   
                OrderLineDiscountRelation row = (OrderLineDiscountRelation)obj;
                return this.KeyValue().Equals(row.KeyValue());
            }else{
                return base.Equals(obj);
            }
        }
    	
        //Try to display something resonable for the descriptor column
        public string DescriptorValue(){
            return  this.DiscountId.ToString();
        }
        public string DescriptorColumn(){
            return "DiscountId";
        }
        public static string GetKeyColumn(){ 
            return "OrderLineDiscountRelationId";
        }
        public static string GetDescriptorColumn(){
            return "DiscountId";
        }
        #endregion
    
    }
}
