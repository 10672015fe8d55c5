/*
 * Active-record entity for an email profile row. Each instance picks its repository in Init: the
 * shared in-memory test repository when the connection string is "test", otherwise a SubSonic
 * repository. Init also caches the table schema in a static field that every property setter uses
 * to record assigned columns in a per-instance dirty list. Static methods build a fresh repository
 * on each call for querying, paging and bulk deletion. Save picks Add or Update from the new flag,
 * and both stamp the audit fields before handing the entity to the repository. Delete only flags
 * the row, while Destroy removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SubSonic;
using SubSonic.Repository;
using SubSonic.Schema;
using System.Data;
using SubSonic.DataProviders;
using System.Data.Common;
using SubSonic.Extensions;
using SubSonic.SqlGeneration.Schema;

namespace ZenvaLix.Entities{
    public partial class EmailProfile : IActiveRecord
    {
        #region Setup Test Collections
        /// <summary>
        /// Creates the shared test repository on first use only, so every test-mode instance and
        /// static call sees the same item list.
        /// </summary>
        private static void SetTestRepo()
        {        
            _testRepo = _testRepo ?? new TestRepository<EmailProfile>(new ZenvaLixDB());
        }

        /// <summary>
        /// Drops the shared test repository and builds an empty one at once, so later Setup calls
        /// start from no items.
        /// </summary>
        public static void ResetTestRepo()
        {
            _testRepo = null;
            SetTestRepo();
        }

        /// <summary>
        /// Replaces the repository's item list with the caller's list object itself, so later
        /// changes to that list are seen by queries.
        /// </summary>
        public static void Setup(List<EmailProfile> testlist)
        {
            SetTestRepo(); 
            _testRepo._items = testlist;
        }

        public static void Setup(EmailProfile item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }

        /// <summary>
        /// Appends testItems default-constructed profiles, each with key 0 and no field values;
        /// zero or a negative count adds nothing.
        /// </summary>
        public static void Setup(int testItems)
        {
            SetTestRepo();
            for (int i = 0; i < testItems; i++)
            {
                EmailProfile item = new EmailProfile();
                _testRepo._items.Add(item);
            }
        }
        #endregion

        #region ' Querying Properties '    

        /// <summary>
        /// The test repository is static, so its items are shared by all test-mode instances until
        /// ResetTestRepo runs.
        /// </summary>
        private static IList<EmailProfile> TestItems;
        private static TestRepository<EmailProfile> _testRepo;
        /// <summary>
        /// Set by Init from the connection string; when true, the Get*Command methods return empty
        /// commands instead of generated SQL.
        /// </summary>
        public bool TestMode = false;
        IRepository<EmailProfile> _repo;
        private bool _isNew;
        private bool _isLoaded;
        /// <summary>
        /// Table schema read from the first instance's repository and kept for the process; the
        /// property setters look columns up in it.
        /// </summary>
        private static ITable tbl;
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
        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        }

        /// <summary>
        /// Holds each column assigned since construction, at most once per name; it is never
        /// cleared by the code shown, even after a save.
        /// </summary>
        List<IColumn> _dirtyColumns;
        public bool IsDirty()
        {
            return _dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }

        #endregion

        #region ' Built/Override Methods '
        /// <summary>
        /// A null or empty connection string uses the shared ZenvaLixDB.Instance; otherwise both arguments are used.
        /// </summary>
        public EmailProfile(string connectionString, string providerName)
        {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init()
        {
            // Only the exact connection string "test", ignoring case, turns on test mode; any
            // other value uses the database repository.
            TestMode = _db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();

            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonicRepository<EmailProfile>(_db);
            }

            // The schema is fetched once; later instances reuse it even if their repository points
            // at another database.
            if (tbl == null)
            {
                tbl = _repo.GetTable();
            }

            // Every new instance starts as new, so Save inserts unless a load or a static finder
            // clears the flag.
            _isNew = true;
        }

        public EmailProfile() 
        {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns
        {
            get
            {
                return tbl.Columns;
            }
        }

       public EmailProfile(Expression<Func<EmailProfile, bool>> expression) : this()
        {
            // The repository fills this instance from the first matching row; IsLoaded reports
            // whether a row was found, and the new flag is left set.
            _isLoaded = _repo.Load(this, expression);
        }
        #endregion

        #region ' Static Methods '
        /// <summary>
        /// Unlike the constructors, an empty connection string here builds a fresh ZenvaLixDB
        /// rather than using the shared instance. AuthenticateLicense runs first on every static
        /// query, paging and delete call.
        /// </summary>
        internal static IRepository<EmailProfile> GetRepo(string connectionString, string providerName)
        {
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();

            ZenvaLixDB db;

            if(string.IsNullOrEmpty(connectionString))
                db = new ZenvaLixDB();
            else
                db = new ZenvaLixDB(connectionString, providerName);

            IRepository<EmailProfile> _repo;
            // Test mode here comes from the database object's own TestMode, not from the
            // connection-string check that Init uses.
            if (db.TestMode)
            {
                EmailProfile.SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonicRepository<EmailProfile>(db);
            }
            return _repo;
        }
        internal static IRepository<EmailProfile> GetRepo()
        {
            return GetRepo("", "");
        }        

        /// <summary>
        /// Returns the first match marked loaded and not new, or null when nothing matches; with
        /// several matches it takes the first and does not throw.
        /// </summary>
        public static EmailProfile SingleOrDefault(Expression<Func<EmailProfile, bool>> expression)
        {
            IRepository<EmailProfile> repo = GetRepo();
            var results = repo.Find(expression);
            EmailProfile single = null;
            if (results.Count() > 0)
            {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }
        public static EmailProfile SingleOrDefault(Expression<Func<EmailProfile, bool>> expression, string connectionString, string providerName)
        {
            IRepository<EmailProfile> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            EmailProfile single = null;
            if (results.Count() > 0)
            {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }
        /// <summary>
        /// Runs Any with the predicate against the full GetAll query.
        /// </summary>
        public static bool Exists(Expression<Func<EmailProfile, bool>> expression, string connectionString, string providerName)
        {
            return (EmailProfile.All(connectionString, providerName).Any<EmailProfile>(expression));
        }
        public static bool Exists(Expression<Func<EmailProfile, bool>> expression){
            return (EmailProfile.All().Any<EmailProfile>(expression));
        }        
        public static IList<EmailProfile> Find(Expression<Func<EmailProfile, bool>> expression)
        {
            IRepository<EmailProfile> repo = GetRepo();
            return repo.Find(expression).ToList();
        }
        public static IList<EmailProfile> Find(Expression<Func<EmailProfile, bool>> expression, string connectionString, string providerName)
        {
            IRepository<EmailProfile> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }

        public static IQueryable<EmailProfile> All(string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetAll();
        }
        public static IQueryable<EmailProfile> All()
        {
            return GetRepo().GetAll();
        }
        /// <summary>
        /// Paging and sort handling are left entirely to the repository's GetPaged.
        /// </summary>
        public static PagedList<EmailProfile> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<EmailProfile> GetPaged(string sortBy, int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<EmailProfile> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<EmailProfile> GetPaged(int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        
        #endregion

        #region ' Foreign Keys '
        
        /// <summary>
        /// Query over every ProductCatalogGroup filtered by this profile's key; nothing runs until
        /// it is enumerated.
        /// </summary>
        public IQueryable<ProductCatalogGroup> ProductCatalogGroups
        {
            get
            {
                IRepository<ProductCatalogGroup> repo = ProductCatalogGroup.GetRepo();
                return repo.GetAll().Where(items => items.EmailProfileId == this._EmailProfileId);
            }
        }
        #endregion

        #region ' Object overrides '
        public string KeyName()
        {
            return "EmailProfileId";
        }
        public object KeyValue()
        {
            return EmailProfileId;
        }
        /// <summary>
        /// Null and DBNull are ignored and the key is left unchanged. Other values are converted to
        /// int and set through reflection on the property named by KeyName, so the setter runs and
        /// marks EmailProfileId dirty.
        /// </summary>
        public void SetKeyValue(object value)
        {
            if (value != null && value != DBNull.Value)
            {
                var convertedValue = value.ChangeTypeTo<int>();
                this.GetType().GetProperty(this.KeyName()).SetValue(this, convertedValue,  null);
            }
        }

        /// <summary>
        /// Gives an empty string when Name is null.
        /// </summary>
        public override string ToString()
        {
            return this.Name ?? String.Empty;
        }

        /// <summary>
        /// Profiles are equal when their keys are equal, so two unsaved profiles with key 0 are
        /// equal. A null obj is not equal. GetHashCode is not overridden.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Only an exact EmailProfile type is compared by key; subclasses and any other objects
            // fall back to reference equality.
            if (obj != null && obj.GetType() == typeof(EmailProfile))
            {
                EmailProfile compare = (EmailProfile)obj;
                return compare.KeyValue().Equals(this.KeyValue());
            }
            return base.Equals(obj);
        }

        public string DescriptorValue()
        {
            return this.Name.ToString();
        }

        public string DescriptorColumn()
        {
            return "Name";
        }

        public static string GetKeyColumn()
        {
            return "EmailProfileId";
        }

        public static string GetDescriptorColumn()
        {
            return "Name";
        }
        #endregion

        #region ' Object properties '

        int _EmailProfileId;
        string _Name;
        DateTime _ModifiedOn;
        string _ModifiedBy;
        DateTime _CreatedOn;
        string _CreatedBy;
        bool _Deleted;
        
        /// <summary>
        /// Each setter stores the value, then adds its column to the dirty list when the schema has
        /// it. Setting Name twice still leaves one Name entry.
        /// </summary>
        public  int EmailProfileId 
        {
            get { return _EmailProfileId; }
            set 
            {
                    _EmailProfileId = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "EmailProfileId");

                if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){
                         _dirtyColumns.Add(col);
                }
                }
        }
  
        public  string Name 
        {
            get { return _Name; }
            set 
            {
                    _Name = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Name");

                if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){
                         _dirtyColumns.Add(col);
                }
                }
        }
  
        public  DateTime ModifiedOn 
        {
            get { return _ModifiedOn; }
            set 
            {
                    _ModifiedOn = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ModifiedOn");

                if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){
                         _dirtyColumns.Add(col);
                }
                }
        }
  
        public  string ModifiedBy 
        {
            get { return _ModifiedBy; }
            set 
            {
                    _ModifiedBy = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ModifiedBy");

                if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){
                         _dirtyColumns.Add(col);
                }
                }
        }
  
        public  DateTime CreatedOn 
        {
            get { return _CreatedOn; }
            set 
            {
                    _CreatedOn = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "CreatedOn");

                if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){
                         _dirtyColumns.Add(col);
                }
                }
        }
  
        public  string CreatedBy 
        {
            get { return _CreatedBy; }
            set 
            {
                    _CreatedBy = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "CreatedBy");

                if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){
                         _dirtyColumns.Add(col);
                }
                }
        }
  
        public  bool Deleted 
        {
            get { return _Deleted; }
            set 
            {
                    _Deleted = value;
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Deleted");

                if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){
                         _dirtyColumns.Add(col);
                }
                }
        }

        #endregion

        #region ' ActiveRecord overrides '

        ZenvaLixDB _db;
        public DbCommand GetUpdateCommand()
        {

            // ModifiedOn is stamped with the current time only when no earlier assignment has
            // already marked it dirty.
            if (!_dirtyColumns.Any(x => x.Name.ToLower() == "modifiedon"))
                ModifiedOn = DateTime.Now;
            // In test mode the command is an empty one from the provider, with no SQL built for
            // this entity.
            if (TestMode)
                return _db.DataProvider.CreateCommand();

            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetInsertCommand()
        {
            if (TestMode)
                return _db.DataProvider.CreateCommand();

            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetDeleteCommand()
        {       
            if (TestMode)
                return _db.DataProvider.CreateCommand();

            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public void Update()
        {

             Update(_db.DataProvider);
          
        }

        
        /// <summary>
        /// Audit fields are stamped with the current content user and time before the dirty check.
        /// These assignments mark both columns dirty whenever the schema has them, so the
        /// repository update then runs.
        /// </summary>
        public void Update(IDataProvider provider)
        {
            this.ModifiedBy = new ZenvaLix.Content.ContentService().GetCurrentUser().Name;
            this.ModifiedOn = DateTime.Now;
            
            if (_dirtyColumns.Count > 0)
                _repo.Update(this,provider);
        }

        public void Add()
        {
             Add(_db.DataProvider);
        }

        
        public  void Update(string username)
        {
            this.ModifiedBy = username;
            Update();
        }

        
        public void Update(string username, IDataProvider provider)
        {
            ModifiedBy = username;

            Update(provider);
        }
        
        /// <summary>
        /// Stamps all four audit fields from the current time and content user. The key returned by
        /// the repository is stored through SetKeyValue, so a null return leaves the key unchanged.
        /// The new flag is cleared so a later Save updates.
        /// </summary>
        public void Add(IDataProvider provider)
        {
            this.CreatedOn = DateTime.Now;
            this.CreatedBy = new ZenvaLix.Content.ContentService().GetCurrentUser().Name;
            this.ModifiedOn = DateTime.Now;
            this.ModifiedBy = new ZenvaLix.Content.ContentService().GetCurrentUser().Name;
            
            this.SetKeyValue(_repo.Add(this,provider));
            _isNew = false;
        }

        public  void Add(string username)
        {
            this.CreatedBy = username;
            Add();
        }

        
        public void Add(string username, IDataProvider provider)
        {
            CreatedBy = username;

            Add(provider);
        }
        
        public void Save()
        {
             Save(_db.DataProvider);
        }

        /// <summary>
        /// The new flag decides insert or update, and it is cleared afterwards either way, so
        /// repeated calls update.
        /// </summary>
        public void Save(IDataProvider provider)
        {
            if (_isNew)
                Add(provider);
            else
                Update(provider);

            _isNew = false;
        }
        /// <summary>
        /// Add clears the new flag, so calling this again after an insert updates.
        /// </summary>
        public void Save(string username,IDataProvider provider)
        {
            if (_isNew)
                Add(username,provider);
            else
                Update(username,provider);
        }
        /// <summary>
        /// Soft delete: the row stays in the table with Deleted set to true, written through a
        /// repository update.
        /// </summary>
        public void Delete(IDataProvider provider)
        {
             Deleted = true;
            _repo.Update(this,provider);
        }

        public void Delete()
        {
            this.Delete(_db.DataProvider);
        }

        /// <summary>
        /// Loads every matching row, sets Deleted on each and writes them back in one batch update;
        /// no row is removed.
        /// </summary>
        public static void Delete(Expression<Func<EmailProfile, bool>> expression)
        {         
            var repo = GetRepo();
            var items = repo.GetAll().Where(expression).ToList();
            items.ForEach(x => x.Deleted = true);
            repo.Update(items);
        }
  
    /// <summary>
    /// Hard delete of matching rows through the repository; unlike Delete, the rows are removed.
    /// </summary>
    public static void Destroy(Func<EmailProfile,bool> expression)
        {
           var  repo = GetRepo();
            repo.Delete(expression);            
        }
        public static void Destroy(object key)
        {
           var  repo = GetRepo();
            repo.Delete(key);            
        }
        /// <summary>
        /// The repository comes from the default connection, but the delete runs against the
        /// provider passed in.
        /// </summary>
        public  static void Destroy(object key, IDataProvider provider)
         {
            var repo = GetRepo();
            repo.Delete(key, provider);
         }

        /// <summary>
        /// Removes this row by its current key through the instance's own repository.
        /// </summary>
        public void Destroy() {
            _repo.Delete(this.KeyValue());
    }

        public void Load(IDataReader rdr)
        {
            Load(rdr, true);
        }

        /// <summary>
        /// Reads only the first row. On success the instance is marked loaded and not new; an empty
        /// reader marks it not loaded.
        /// </summary>
        public void Load(IDataReader rdr, bool closeReader)
        {
            if (rdr.Read())
            {
                try
                {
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
            {
                _isLoaded = false;
            }

            if (closeReader)
                rdr.Dispose();
        }
        #endregion
    }
}
