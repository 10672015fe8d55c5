/*
 * Maps rows of the OrderStatusDescription table to objects that can load, insert, update and
 * delete themselves, and offers static queries over the same table. Each instance picks its
 * repository in Init. It uses the shared static test repository when its connection string is
 * "test", and otherwise a SubSonic repository on its database. Static methods get their repository
 * through GetRepo, which calls the licensing check first. Property setters record changed columns
 * in _dirtyColumns, looked up in the static schema tbl that Init fills. Update writes only when
 * that list is non-empty, and Save chooses between Add and Update using the _isNew flag.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using SubSonic.DataProviders;
using SubSonic.Repository;
using SubSonic.Extensions;
using SubSonic.Query;
using SubSonic.Schema;
using LinqModelDataContext = ZenvaLix.Entities.ZenvaLixDB;
using System.Collections;
using System.Linq.Expressions;
using System.Reflection;
namespace ZenvaLix.Entities{
    /// <summary>
    /// Table: OrderStatusDescription
    /// Primary Key: OrderStatusId
    /// </summary>

    public partial class OrderStatusDescription: IActiveRecord
    {
        #region TestMock

        static IList<OrderStatusDescription> TestItems;
        /// <summary>
        /// Shared by every instance and every static method of this class, so items placed here by
        /// Setup are seen by all code running in test mode until ResetTestRepo replaces it.
        /// </summary>
        static TestRepository<OrderStatusDescription> _testRepo;
        public bool TestMode = false;
        /// <summary>
        /// Set once in Init; all instance reads and writes go through it, while static methods
        /// build their own repository through GetRepo.
        /// </summary>
        IRepository<OrderStatusDescription> _repo;

        static void SetTestRepo()
        {
            // Creates the test repository only on the first call; later calls keep the existing
            // one and its items.
            _testRepo = _testRepo ?? new TestRepository<OrderStatusDescription>(new ZenvaLixDB());
        }
        public static void ResetTestRepo()
        {
            // Clearing first forces SetTestRepo to build a fresh repository, which drops every
            // item added earlier.
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<OrderStatusDescription> testlist)
        {
            SetTestRepo();
            // Replaces the item list with the caller's list itself rather than appending to it.
            _testRepo._items = testlist;
        }
        public static void Setup(OrderStatusDescription item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        public static void Setup(int testItems)
        {
            SetTestRepo();
            // Adds testItems default records, each with key zero and null strings; zero or a
            // negative count adds nothing.
            for (int i = 0; i < testItems; i++)
            {
                OrderStatusDescription item = new OrderStatusDescription();
                _testRepo._items.Add(item);
            }
        }
        #endregion
        #region Schema 
        /// <summary>
        /// Static, so the schema is fetched from whichever repository the first constructed
        /// instance used and is then reused by all later instances.
        /// </summary>
        static ITable tbl;
        bool _isNew=false;
        bool _isLoaded=false;

        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        }
        /// <summary>
        /// Holds each changed column once; the property setters check by name before adding.
        /// </summary>
        List<IColumn> _dirtyColumns; 

        public bool IsNew() { return _isNew; }
        public void SetIsNew(bool isNew)
        {
            _isNew = isNew;
        }
        public bool IsLoaded() { return _isLoaded; }

        /// <summary>
        /// Throws if _dirtyColumns is null, but every constructor runs Init, which creates the
        /// list.
        /// </summary>
        public bool IsDirty() { return _dirtyColumns.Count > 0; }
        public List<IColumn> GetDirtyColumns() { return _dirtyColumns; }
        
        ZenvaLixDB _db;
        public OrderStatusDescription(string connectionString, string providerName)
        {
            // An empty or null connection string reuses the shared ZenvaLixDB.Instance instead of
            // opening a new database object.
            _db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
        void Init()
        {
            // Test mode is chosen only when this record's database connection string is exactly
            // "test", ignoring case.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else _repo = new SubSonicRepository<OrderStatusDescription>(_db);
            
            
            // Must run before any property setter, because the setters look their columns up in
            // tbl.
            if (tbl == null) tbl = _repo.GetTable();
            
            // Every new object counts as new until a load, an add or a save clears the flag, so Save
            // on it inserts.
            _isNew = true;
        }
        //default ctor
        public OrderStatusDescription()
        {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns { get { return tbl.Columns; } }

        /// <summary>
        /// Chains to the default constructor, so the lookup always runs against
        /// ZenvaLixDB.Instance; _isLoaded reports whether the repository found a matching row.
        /// </summary>
        public OrderStatusDescription(Expression<Func<OrderStatusDescription, bool>> expression) :this()
        {
            _isLoaded = _repo.Load(this, expression);
        }
        /// <summary>
        /// Returns a repository of OrderStatusDescription items after checking the licence
        /// </summary>
        internal static IRepository<OrderStatusDescription> GetRepo(string connectionString,string providerName)
        {
            // Runs on every static query, count, page or delete, because each of them reaches the
            // repository through this method.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB _db;
            // Unlike the instance constructor, an empty connection string here builds a new
            // ZenvaLixDB rather than reusing the shared instance.
            if(string.IsNullOrEmpty(connectionString))
                _db=new ZenvaLixDB();
            else
                _db=new ZenvaLixDB(connectionString,providerName);
            IRepository<OrderStatusDescription> newRepo;
            // Test mode here comes from the database object's own TestMode flag, not from the
            // string comparison that Init uses.
            if (_db.TestMode)
            {
                SetTestRepo();
                newRepo = _testRepo;
            }
            else newRepo = new SubSonicRepository<OrderStatusDescription>(_db);
            return newRepo;
        }
        internal static IRepository<OrderStatusDescription> GetRepo()
        {
            return GetRepo("","");
        }

        /// <summary>
        /// Returns the first OrderStatusDescription matching the expression, or null
        /// </summary>
        public static OrderStatusDescription SingleOrDefault(Expression<Func<OrderStatusDescription, bool>> expression) 
        {
            IRepository<OrderStatusDescription> repo = GetRepo();
            var results = repo.Find(expression);
            OrderStatusDescription single=null;
            // With several matches the first element of the result list is returned; for example,
            // three matching rows give the row at index 0, and no matches give null.
            if (results.Count() > 0)
            {
                single = results.ToList<OrderStatusDescription>()[0];
                 single.SetIsLoaded(true);
            }
            return single;
        }
        /// <summary>
        /// Returns the first OrderStatusDescription matching the expression, or null
        /// </summary>
        public static OrderStatusDescription SingleOrDefault(Expression<Func<OrderStatusDescription, bool>> expression, string connectionString, string providerName)
        {
            IRepository<OrderStatusDescription> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            
            OrderStatusDescription single=null;
            if (results.Count() > 0)
            {
                single = results.ToList<OrderStatusDescription>()[0];
               single.SetIsLoaded(true);
            }
            return single;
        }

        public static bool Exists(Expression<Func<OrderStatusDescription, bool>> expression, string connectionString, string providerName)
        {
            // Each call builds a new repository, and with it a new licence check, before applying
            // Any to the full query.
            return All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(Expression<Func<OrderStatusDescription, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<OrderStatusDescription> Find(Expression<Func<OrderStatusDescription, bool>> expression)
        {
            IRepository<OrderStatusDescription> repo = GetRepo();
            return repo.Find(expression).ToList();
        }
        public static IList<OrderStatusDescription> Find(Expression<Func<OrderStatusDescription, bool>> expression, string connectionString, string providerName)
        {
            IRepository<OrderStatusDescription> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }

        /// <summary>
        /// Returns an IQueryable list of OrderStatusDescriptions
        /// </summary>
        public static IQueryable<OrderStatusDescription> All(string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetAll();
        }
        public static IQueryable<OrderStatusDescription> All()
        {
            return GetRepo().GetAll();
        }
        public static PagedList<OrderStatusDescription> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) 
        {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<OrderStatusDescription> GetPaged(string sortBy, int pageIndex, int pageSize) 
        {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<OrderStatusDescription> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) { 
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }

        public static PagedList<OrderStatusDescription> GetPaged(int pageIndex, int pageSize) { 
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

       
        #endregion
        #region Props
          
        //Interface implementation
        public string KeyName() { return "OrderStatusId"; }
        public object KeyValue() { return OrderStatusId; }
        /// <summary>
        /// Null and DBNull are ignored, so the key keeps its current value.
        /// </summary>
        public void SetKeyValue(object value)
        {
            if (value != null && value != DBNull.Value)
            {
                // Converts the value to int first, so a key returned as another numeric type or as
                // a string can still be assigned.
                var setter = value.ChangeTypeTo<int>();
                // Goes through the OrderStatusId property found by the name from KeyName, so
                // setting the key also marks that column dirty.
                this.GetType().GetProperty(this.KeyName()).SetValue(this, setter, null);
            }
        }
        
        /// <summary>
        /// Returns the display name
        /// </summary>
        public override string ToString()
        {
            // A null DisplayName gives an empty string.
            return this.DisplayName ?? string.Empty;
        }
        

        /// <summary>
        /// Returns a value indicating if this type is equal to the type passed in
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null argument is not equal. Two records compare equal when their keys match, so two
            // unsaved records that both have key zero are equal.
            if (obj != null && obj.GetType() == typeof(OrderStatusDescription))
            {
                var compareTo = (OrderStatusDescription)obj;
                // Compares the boxed int keys by value; for example, two records with key 5 are
                // equal even if their other columns differ.
                return object.Equals(this.KeyValue(), compareTo.KeyValue());
            }
            // Objects of any other type, including subclasses, fall back to reference equality.
            return base.Equals(obj);
        }
        /// <summary>
        /// Returns the value of the descriptive column
        /// </summary>
        public string DescriptorValue()
        {
            return this.DisplayName.ToString();
        }
        /// <summary>
        /// Returns the name of the descriptive column
        /// </summary>
        public string DescriptorColumn() { return "DisplayName"; }
        /// <summary>
        /// Returns the name of the key column
        /// </summary>
        public static string GetKeyColumn() { return "OrderStatusId"; }
        /// <summary>
        /// Returns the name of the descriptive column
        /// </summary>
        public static string GetDescriptorColumn() { return "DisplayName"; }

        /// <summary>
        /// Returns the OrderStatus items with the current OrderStatusId
        /// </summary>
        public IQueryable<OrderStatus> OrderStatuses
        {

            
        
            get
            {
                IRepository<OrderStatus> repo = OrderStatus.GetRepo();
               // Uses OrderStatus.GetRepo() with no arguments, so the related rows come from the
               // default connection whatever connection this record was built with; the query runs
               // only when it is enumerated.
               return repo.GetAll().Where(items=>items.OrderStatusId == this._OrderStatusId);
            }
              
        
        }
        #endregion
        #region columns

        int _OrderStatusId;
        public int OrderStatusId 
        {
            get { return _OrderStatusId; }
            set
            {
                _OrderStatusId = value;
                // If the schema has no column of this name, the value is still stored but no
                // column is marked dirty.
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderStatusId");
                if(col!=null){
                    // Repeated assignments mark the column only once; assigning the same value
                    // still marks it.
                    if(!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }

            }
        }
          
        string _DisplayName;
        public string DisplayName 
        {
            get { return _DisplayName; }
            set
            {
                _DisplayName = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "DisplayName");
                if(col!=null){
                    if(!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }

            }
        }
          
        string _Description;
        public string Description 
        {
            get { return _Description; }
            set
            {
                _Description = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "Description");
                if(col!=null){
                    if(!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }

            }
        }
          
        string _CultureCode;
        public string CultureCode 
        {
            get { return _CultureCode; }
            set
            {
                _CultureCode = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "CultureCode");
                if(col!=null){
                    if(!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }

            }
        }

        #endregion
        #region Getters/Setters
        #region db instance methods
        
        public DbCommand GetUpdateCommand()
        {
            // In test mode no SQL is built; a blank command from the data provider is returned
            // instead.
            if (TestMode) return _db.DataProvider.CreateCommand();
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetInsertCommand()
        {
            if (TestMode) return _db.DataProvider.CreateCommand();
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetDeleteCommand()
        {
            if (TestMode) return _db.DataProvider.CreateCommand();
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public void Update()
        {
            Update(_db.DataProvider);
        }
        public void Update(IDataProvider provider)
        {
            // A record whose properties were never assigned skips the repository call entirely.
            if (_dirtyColumns.Count > 0) _repo.Update(this, provider);
        }
        public void Add()
        {
            Add(_db.DataProvider);
        }
        public void Add(IDataProvider provider)
        {
            // The repository returns the new key, and writing it back sets OrderStatusId on this
            // object, which also marks that column dirty.
            this.SetKeyValue(_repo.Add(this, provider));
            _isNew = false;


        }
        public void Save()
        {
            Save(_db.DataProvider);
        }
        public void Save(IDataProvider provider)
        {
            // After either branch the record counts as existing, so a second Save updates instead
            // of inserting again.
            if (_isNew) Add(provider);
            else Update(provider);
            _isNew = false;
        }
        public void Delete(IDataProvider provider){

            // Deletes by key alone through this record's repository, using the value KeyValue
            // returns at the time of the call.
            _repo.Delete(this.KeyValue());

        }
        
        public void Delete()
        {
            Delete(_db.DataProvider);
        }

        /// <summary>
        /// Performs a deletion on a set of values, as defined by the passed-in lambda expression.
        /// </summary>
        public static void Delete(Expression<Func<OrderStatusDescription, bool>> expression)
        {
            IRepository<OrderStatusDescription> repo = GetRepo();
            // Deletes every row matching the expression through a repository on the default
            // connection.
            repo.DeleteMany(expression);
        }
        #endregion
        #endregion
        #region ObjectDataSource support
        public void Load(IDataReader rdr) {
            Load(rdr,true);
        }

        public void Load(IDataReader rdr,bool closeReader)
        {
            // Reads only the next row; any further rows stay unread in the reader.
            if (rdr.Read())
            {
               try
               {
                    // If copying the row fails, _isLoaded is set to false and the exception is
                    // rethrown without disposing the reader.
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
               }
                catch
                {
                    _isLoaded = false;
                    throw;
                }
                
            }
            else
                _isLoaded = false;
            // The one-argument overload passes true, so the reader is disposed after a single row
            // is read, or after it is found empty.
            if (closeReader)
                rdr.Dispose();
        }
        #endregion
    }
}
