/*
 * Maps one row of the ProductCatalogDescription table to an active-record object built on
 * SubSonic. Each instance picks a repository when it is constructed, and its property setters
 * record which columns were touched. Save, Add, Update and Delete then hand the object to that
 * repository. The static queries (SingleOrDefault, Find, Exists, All, GetPaged and Delete by
 * expression) each build a fresh repository through GetRepo. In test mode both paths use one
 * shared in-memory TestRepository that the Setup methods fill. A static table schema, read when
 * the first instance is constructed, is shared by every instance and consulted by the setters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

using SubSonic;
using SubSonic.Schema;
using SubSonic.Repository;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Query;

namespace ZenvaLix.Entities{
    /// <summary>
    /// Table: ProductCatalogDescription
    /// Primary Key: ProductCatalogDescriptionId
    /// </summary>

    public class ProductCatalogDescription: IActiveRecord
    {
        #region Built-in testing
        static IList<ProductCatalogDescription> TestItems;
        /// <summary>
        /// Single in-memory repository shared by all test-mode instances and static queries;
        /// SetTestRepo creates it lazily and it is kept until ResetTestRepo.
        /// </summary>
        static TestRepository<ProductCatalogDescription> _testRepo;
                
        public bool TestMode;

        private IRepository<ProductCatalogDescription> _repo;

        /// <summary>
        /// Schema shared by every instance; the first Init fills it, and every property setter
        /// reads it to find the column to mark dirty, so setters rely on a constructor having run
        /// first.
        /// </summary>
        static ITable tbl;

		public void SetIsLoaded(bool isLoaded){
			_isLoaded=isLoaded;
		}

        static void SetTestRepo(){
            // Creates the test repository only when none exists, so repeated Setup calls keep
            // working on the same item list.
            _testRepo = _testRepo ?? new TestRepository<ProductCatalogDescription>(new ZenvaLixDB());
        } 
        public static void ResetTestRepo(){
            // Clearing the reference first makes SetTestRepo build a new repository instead of
            // reusing the old one.
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<ProductCatalogDescription> testlist){
            SetTestRepo();
            // Replaces the whole item list, whereas the other two Setup overloads append to it.
            _testRepo._items = testlist;
        }
        public static void Setup(ProductCatalogDescription item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        public static void Setup(int testItems){
             SetTestRepo();
             // Appends testItems default-valued objects; a count of zero or less adds nothing.
             for(int i=0;i<testItems;i++) {
                ProductCatalogDescription item = new ProductCatalogDescription();
                
                _testRepo._items.Add(item);
             }
        }
		#endregion
        
		#region Active Record boilerplate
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

      public bool IsDirty()
        {
            // Becomes true as soon as any property setter runs; the shown code never clears this
            // list, so an object stays dirty after Save.
            return _dirtyColumns.Count > 0;
        }
        
        /// <summary>
        /// Returns a list of columns that are dirty - triggered when a value is set
        /// </summary>
        public List<IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }
        
        List<IColumn> _dirtyColumns;

        ZenvaLixDB _db;
        
        /// <summary>
        /// A null or empty connection string uses the default database; otherwise the given
        /// connection and provider are used.
        /// </summary>
        public ProductCatalogDescription(string connectionString, string providerName) {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();   
        }

        void Init(){
            
            // The comparison ignores case, so a connection string of "Test" or "TEST" also selects
            // the shared test repository.
            TestMode=_db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            
            _dirtyColumns = new List<IColumn>();

            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else { 
                _repo = new SubSonicRepository<ProductCatalogDescription>(_db);
            }
            //if this is the first run - and we're loading against an existing DB
            //it'll be null - so handle that case
            if (tbl == null) {
                // Only the first instance to get here sets the schema, using its own repository;
                // later instances reuse it whatever database they target.
                tbl = _repo.GetTable();
            }
            // Every constructed object starts as new, so Save inserts unless Add or a load path
            // clears the flag.
            _isNew = true;
        }
        
        public ProductCatalogDescription() 
        {
            _db = ZenvaLixDB.Instance;
            Init();
        }
        /// <summary>
        /// Returns the shared static schema's list, so every instance sees the same columns.
        /// </summary>
        public IList<IColumn> Columns
        {
            get  
            {  
                return tbl.Columns;  
            }  
        }
                
        public ProductCatalogDescription(Expression<Func<ProductCatalogDescription, bool>> expression)
            : this()
		{
            // this() has already chosen the repository; the bool returned by its Load becomes
            // IsLoaded.
            _isLoaded = _repo.Load(this, expression);
		}
		internal static IRepository<ProductCatalogDescription> GetRepo(string connectionString, string providerName) {
            // Runs before each repository is built, so every static query on this class passes
            // through it first.
            Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            // Unlike the instance constructor, an empty connection string here creates a new
            // ZenvaLixDB rather than using ZenvaLixDB.Instance.
            if (String.IsNullOrEmpty(connectionString)) {
                db = new ZenvaLixDB();
            }
            else {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<ProductCatalogDescription> result;
            // Test mode here comes from the database object's own flag, not from the
            // connection-string comparison used in Init.
            if (db.TestMode) {
                SetTestRepo();
                result = _testRepo;
            } else {
                result = new SubSonicRepository<ProductCatalogDescription>(db);
            }
            
            return result;
        }
        internal static IRepository<ProductCatalogDescription> GetRepo() {
            return GetRepo("", "");
        }
        public static ProductCatalogDescription SingleOrDefault(Expression<Func<ProductCatalogDescription, bool>> expression) {
            var repo =GetRepo();
            var results =repo.Find(expression);
            ProductCatalogDescription single = null;
            // Only the first match is kept; any further matches are ignored, and with no match the
            // method returns null.
            if(results.Count()>0){
                single= results.ToList()[0];
                // The result is marked loaded and not new, so Save on it updates the existing row.
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single; 
        }
        
        public static ProductCatalogDescription SingleOrDefault(Expression<Func<ProductCatalogDescription, bool>> expression,string connectionString, string providerName) {
            var repo =GetRepo(connectionString,providerName);
            var results =repo.Find(expression);
            ProductCatalogDescription single = null;
            // Applies the same first-match rule as the overload above, against the given
            // connection.
            if(results.Count()>0){
                single= results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }
        
        public static bool Exists(Expression<Func<ProductCatalogDescription, bool>> expression,string connectionString, string providerName) {
            // Built on All, so it uses the same repository choice and returns false when there are
            // no rows.
            return (ProductCatalogDescription.All(connectionString, providerName).Any(expression));
        }
        public static bool Exists(Expression<Func<ProductCatalogDescription, bool>> expression ) {
		    return (ProductCatalogDescription.All().Any(expression));

        }
        public static IList<ProductCatalogDescription> Find(Expression<Func<ProductCatalogDescription, bool>> expression) {
            var repo =GetRepo();
            // ToList runs the query immediately, unlike All, which returns a deferred IQueryable.
            return repo.Find(expression).ToList();
        }
        public static IList<ProductCatalogDescription> Find(Expression<Func<ProductCatalogDescription, bool>> expression, string connectionString, string providerName) {
            var repo =GetRepo(connectionString,providerName);
            return repo.Find(expression).ToList();
        }
        public static IQueryable<ProductCatalogDescription> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
                    }
        public static IQueryable<ProductCatalogDescription> All() {
            return GetRepo().GetAll();
            
        }
        public static PagedList<ProductCatalogDescription> GetPaged(string sortBy, int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<ProductCatalogDescription> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<ProductCatalogDescription> GetPaged(int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<ProductCatalogDescription> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

        public string KeyName()
        {
            return "ProductCatalogDescriptionId";
        }

        public object KeyValue()
        {
            return this.ProductCatalogDescriptionId;
        }
        
        public void SetKeyValue(object value) {
            // Null and DBNull.Value leave the key unchanged. Any other value is converted to int
            // (for example, a long 42 becomes 42) and set through the ProductCatalogDescriptionId
            // property by reflection, which also marks that column dirty.
            if (value != null && value!=DBNull.Value) {
                var settable = value.ChangeTypeTo<int>();
                this.GetType().GetProperty(this.KeyName()).SetValue(this, settable, null);
            }
        }
        
        public override string ToString(){
            // Gives an empty string when CultureCode is null.
            return this.CultureCode ?? String.Empty;
        }

        public override bool Equals(object obj){
            // Requires an exact type match. Two ProductCatalogDescription objects compare by key,
            // so two unsaved objects that both have key 0 are equal. Any other argument falls back
            // to reference equality.
            if(obj != null && obj.GetType()==typeof(ProductCatalogDescription)){
                ProductCatalogDescription compare=(ProductCatalogDescription)obj;
                return compare.KeyValue().Equals(this.KeyValue());
            }else{
                return base.Equals(obj);
            }
        }

        public string DescriptorValue()
        {
            return this.CultureCode.ToString();
        }

        public string DescriptorColumn() {
            return "CultureCode";
        }
        public static string GetKeyColumn()
        {
            return "ProductCatalogDescriptionId";
        }        
        public static string GetDescriptorColumn()
        {
            return "CultureCode";
        }
        #endregion

        #region  Props
        
        int _ProductCatalogDescriptionId;
        public int ProductCatalogDescriptionId
	    {
		    get
		    {
			    return _ProductCatalogDescriptionId;
		    }
		    set
		    {
			    _ProductCatalogDescriptionId = value;
				
			    // Looks the column up by name in the shared schema. If the schema has no such
			    // column, the value is still stored but nothing is marked dirty.
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductCatalogDescriptionId");
			    if (col == null)
			        return;
			      
                // The name check keeps each column in the dirty list only once, however many times
                // it is set.
                if (!_dirtyColumns.Any(x => x.Name == col.Name))
                   _dirtyColumns.Add(col);
            }
	    }
	      
        int _ProductCatalogId;
        public int ProductCatalogId
	    {
		    get
		    {
			    return _ProductCatalogId;
		    }
		    set
		    {
			    _ProductCatalogId = value;
				
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductCatalogId");
			    if (col == null)
			        return;
			      
                if (!_dirtyColumns.Any(x => x.Name == col.Name))
                   _dirtyColumns.Add(col);
            }
	    }
	      
        string _CultureCode;
        public string CultureCode
	    {
		    get
		    {
			    return _CultureCode;
		    }
		    set
		    {
			    _CultureCode = value;
				
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "CultureCode");
			    if (col == null)
			        return;
			      
                if (!_dirtyColumns.Any(x => x.Name == col.Name))
                   _dirtyColumns.Add(col);
            }
	    }
	      
        string _DisplayName;
        public string DisplayName
	    {
		    get
		    {
			    return _DisplayName;
		    }
		    set
		    {
			    _DisplayName = value;
				
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "DisplayName");
			    if (col == null)
			        return;
			      
                if (!_dirtyColumns.Any(x => x.Name == col.Name))
                   _dirtyColumns.Add(col);
            }
	    }
	      
        #endregion
        
        #region  Reverse Relationships
        
        
        
        /// <summary>
        /// A list of ProductCatalogs ActiveRecord.  Returns an IQueryable for deferred filtering/paging
        /// </summary>
        public IQueryable<ProductCatalog> ProductCatalogs
        {
            get
            {
                var repo = ProductCatalog.GetRepo();
                // Filters ProductCatalog rows by this object's ProductCatalogId field, which is
                // read when the property is evaluated; the query stays deferred until it is
                // enumerated.
                return repo.GetAll().Where(items => items.ProductCatalogId == _ProductCatalogId);
            }
        }
        #endregion
        #region ForeignKey Properties
        
        #endregion
	    
		#region Update/Insert/Delete Commands
        
        public DbCommand GetUpdateCommand()
        {
	    
		    // In test mode a bare command from the provider is returned instead of one built from
		    // this object's values; the insert and delete commands below follow the same rule.
		    if (TestMode) {
		        return _db.DataProvider.CreateCommand();
            } else {
		       UpdateQuery result = this.ToUpdateQuery(_db.Provider);
		       return result.GetCommand().ToDbCommand();
            }
        }
                
        
        public DbCommand GetInsertCommand()
        {
        
		    if (TestMode) {
		        return _db.DataProvider.CreateCommand();
            } else {
		      InsertQuery result = this.ToInsertQuery(_db.Provider);
	          return result.GetCommand().ToDbCommand();
            }
        }

        public DbCommand GetDeleteCommand()
        {
		    if (TestMode) {
		        return _db.DataProvider.CreateCommand();
            } else {
		       DeleteQuery result = this.ToDeleteQuery(_db.Provider);
		       return result.GetCommand().ToDbCommand();
            } 
        }

        public void Update() {
            Update(_db.DataProvider);
        }
        
        public void Update(IDataProvider provider) {
            // With no dirty columns nothing is sent, so an object that was loaded and left
            // untouched triggers no update.
            if(_dirtyColumns.Count>0)
                _repo.Update(this,provider);
        }
        
        public void Add() {
            Add(_db.DataProvider);
        }
        
        public void Add(IDataProvider provider) {
            // The repository's return value becomes the key. For example, a returned identity of
            // 17 sets ProductCatalogDescriptionId to 17 and marks that column dirty.
            SetKeyValue(_repo.Add(this, provider));
            _isNew=false;
        }
        
        public void Save() {
            Save(_db.DataProvider);
        }
        
        public void Save(IDataProvider provider) {
            // New objects are inserted and all others updated; afterwards the object counts as
            // existing, so a second Save performs an update.
            if (_isNew) {
                Add(provider);
            } else {
                Update(provider);
            }
            _isNew=false;
        }
        
        public void Delete(IDataProvider provider) {
            // Deletes by key alone, so the key must already be set, for example by Add or by a
            // load.
            _repo.Delete(this.KeyValue());
        }
        
        public void Delete() {
            Delete(_db.DataProvider);
        }
        
        public static void Delete(Expression<Func<ProductCatalogDescription, bool>> expression) {
            var repo =GetRepo();
            // Removes every row matching the expression through a fresh default repository,
            // independent of any instance.
            repo.DeleteMany(expression);
        }

        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }

        public void Load(IDataReader rdr, bool closeReader) {
            // Only one row is read. A reader with no rows leaves IsLoaded false and IsNew
            // unchanged.
            if (rdr.Read()) {
                try {
                    rdr.Load<ProductCatalogDescription>(this);
                    _isNew = false;
                    _isLoaded = true;
                } catch {
                    _isLoaded = false;
                    throw;
                }
            } else {
                _isLoaded = false;
            }

            // Load(rdr) passes true, so by default the reader is disposed whether or not a row was
            // found.
            if (closeReader)
                rdr.Dispose();
        }
        #endregion        

	}
	
}
