/*
 * Maps one row of the ProductProperty table onto an active-record object with static query
 * helpers, instance save/delete, and a switch to an in-memory test repository. Every instance and
 * static helper gets its repository from the database object. A connection string of "test"
 * selects a single shared TestRepository; any other selects a SubSonic repository. Property
 * setters record changed columns in a per-instance dirty list. Update only writes when that list
 * is non-empty, and Save chooses Add or Update from the new flag that Add, Save and Load clear.
 * Column metadata comes from one static table object that the first constructed instance fetches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Linq.Expressions;
using SubSonic;
using SubSonic.DataProviders;
using SubSonic.Repository;
using SubSonic.Extensions;
using SubSonic.Schema;


namespace ZenvaLix.Entities{
	/// <summary>
	/// ProductProperty class to manage the "ProductProperty" repostory table
	/// </summary>
	public class ProductProperty:IActiveRecord, IProductProperty
	{
	    #region Fields and Test setup
	    /// <summary>
	    /// Declared but not read or written anywhere in this class; the test data lives in
	    /// _testRepo._items instead.
	    /// </summary>
	    private static IList<ProductProperty> TestItems;

	    /// <summary>
	    /// One test repository shared by all instances and static helpers, so items added through
	    /// Setup are visible to every later query in test mode.
	    /// </summary>
	    private static TestRepository<ProductProperty> _testRepo;

        public bool TestMode = false;
        
        private IRepository<ProductProperty> _repo;

        /// <summary>
        /// Static and filled once by the first Init call, so all instances share the column list
        /// that the property setters search for dirty tracking.
        /// </summary>
        private static ITable tbl;
    	private bool _isNew;


    	private bool _isLoaded;

        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        }

        /// <summary>
        /// Created empty in Init and only ever appended to here; a column is added at most once,
        /// however often its property is set.
        /// </summary>
        private List<IColumn> _dirtyColumns;

        private static void SetTestRepo()
        {
            // Lazy creation: an existing test repository is kept, so repeated calls do not discard
            // items already set up.
            _testRepo = _testRepo ?? new TestRepository<ProductProperty>(new ZenvaLixDB());
        }

        public static void ResetTestRepo()
        {
            // Clearing first forces SetTestRepo to build a fresh, empty repository.
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<ProductProperty> testlist)
        {
            SetTestRepo();
            // Replaces the repository's item list with the caller's own list rather than appending
            // to it.
            _testRepo._items = testlist;
        }
        public static void Setup(ProductProperty item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }

        public static void Setup(int testItems)
        {
            SetTestRepo();
            // Adds testItems default instances; zero or a negative count adds nothing.
            for (int i = 0; i < testItems; i++)
            {
                // Each item runs the full Init path, so in test mode it also uses the shared test
                // repository.
                var item = new ProductProperty();
                _testRepo._items.Add(item);
            }
        }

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
            // True once any tracked property has been set since construction, including sets made
            // while loading from a reader.
            return _dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns()
        {
            // Returns the live list, so a caller that clears or edits it also changes what IsDirty
            // and Update see.
            return _dirtyColumns;
        }
	    #endregion
        public ProductProperty(string connectionString, string providerName)
        {
            // An empty or null connection string reuses the shared ZenvaLixDB instance; otherwise
            // a new database object is built for this record alone.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            this.Init();
        }
        
        void Init()
        {
            // Test mode depends only on the connection string being the literal "test", compared
            // without regard to case.
            TestMode = _db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            
            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonicRepository<ProductProperty>(_db);
            }
            // Only the first instance to initialise fetches the table; later instances, even on
            // other connections, reuse it.
            if (tbl == null)
            {
                tbl = _repo.GetTable();
            }
            // Every freshly constructed object starts as new, so Save will insert it unless
            // something later clears the flag.
            _isNew = true;
        }
        public ProductProperty()
        {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns { get { return tbl.Columns; } }
        public ProductProperty(Expression<Func<ProductProperty, bool>> expression)
            : this()
        {
            // The repository fills this object's fields from the first match and reports whether
            // it found one.
            _isLoaded = _repo.Load(this, expression);
        }

        internal static IRepository<ProductProperty> GetRepo(string connectionString, string providerName)
        {
            //authenticate
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			
			ZenvaLixDB db;
			// Unlike the parameterless constructor, an empty connection string here builds a new
			// ZenvaLixDB rather than using the shared instance.
			if(string.IsNullOrEmpty(connectionString))
				db = new ZenvaLixDB();
			else
				db = new ZenvaLixDB(connectionString, providerName);

		    // In test mode all static helpers return the one shared test repository, so queries
		    // see the items added through Setup.
		    if (db.TestMode)
		    {
		        SetTestRepo();
		        return _testRepo;
		    }

			return new SubSonicRepository<ProductProperty>(db);
        }
        internal static IRepository<ProductProperty> GetRepo()
        {
            // Empty strings route to the default-connection branch of GetRepo.
            return GetRepo("", "");
        }
        public static ProductProperty SingleOrDefault(Expression<Func<ProductProperty, bool>> expression)
        {
            
			IRepository<ProductProperty> repo = GetRepo();
			var results = repo.Find(expression);
            ProductProperty single=null;
            // Returns the first match without checking that there is only one; with no match the
            // result is null.
            if (results.Count() > 0){
            	single= results.ToList()[0];
                // Marking the result loaded and not new makes a later Save update the row instead
                // of inserting it.
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }

        public static ProductProperty SingleOrDefault(Expression<Func<ProductProperty, bool>> expression, string connectionString, string providerName)
        {
            IRepository<ProductProperty> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            ProductProperty single = null;
            if (results.Count() > 0)
            {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }
        public static bool Exists(Expression<Func<ProductProperty, bool>> expression , string connectionString, string providerName)
        {
            // The predicate is applied to the full queryable from All, so the repository decides
            // how Any is evaluated.
            return ProductProperty.All(connectionString, providerName).Any(expression);
        }
        public static bool Exists(Expression<Func<ProductProperty, bool>> expression)
        {
            return ProductProperty.All().Any(expression);
        }
        public static IList<ProductProperty> Find(Expression<Func<ProductProperty, bool>> expression)
        {
            IRepository<ProductProperty> repo = GetRepo();
            // ToList runs the query now, so the caller gets a detached list rather than a deferred
            // query.
            return repo.Find(expression).ToList();
        }

        public static IList<ProductProperty> Find(Expression<Func<ProductProperty, bool>> expression, string connectionString, string providerName)
        {
            IRepository<ProductProperty> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }
        
        public static IQueryable<ProductProperty> All(string connectionString, string providerName)
        {
            // Returns a deferred queryable; nothing runs until the caller enumerates it.
            return GetRepo(connectionString, providerName).GetAll();
        }
        public static IQueryable<ProductProperty> All()
        {
            return GetRepo().GetAll();
        }
        
        public static PagedList<ProductProperty> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
        {
            // sortBy, pageIndex and pageSize are passed unchanged to the repository's paging.
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<ProductProperty> GetPaged(string sortBy, int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        
        public static PagedList<ProductProperty> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }

        public static PagedList<ProductProperty> GetPaged(int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        

        public string KeyName()
        {
            return "ProductPropertyId";
        }
        /// <summary>
        /// Boxes the int key, so Equals compares keys by value through object.Equals.
        /// </summary>
        public object KeyValue()
        {
            return this.ProductPropertyId;
        }
        
        public void SetKeyValue(object value)
        {
        	// Null and DBNull are ignored, leaving the current key unchanged.
        	if (value != null && value!=DBNull.Value)
            {
                //try to set the value (see if we need to do any additional conversion)
                var converted = value.ChangeTypeTo<int>();
                // Setting through the named property runs the ProductPropertyId setter, which also
                // marks that column dirty; for example, a returned key of 17 becomes
                // ProductPropertyId 17.
                var propInfo = this.GetType().GetProperty(KeyName());
                propInfo.SetValue(this, converted, null);
                }
            }
        
        
        
        
        /// <summary>
        /// Returns a string representation of this ProductProperty
        /// /// </summary>
        public override string ToString()
        {
        	// A null Value gives an empty string here; DescriptorValue still throws on it.
        	return Value ?? String.Empty;
        }
        

        /// <summary>
        /// Equality override. Two ProductProperty are equal if their keys are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The exact runtime type must match, so instances of subclasses never compare equal by
            // key.
            if (obj != null && obj.GetType() == typeof(ProductProperty))
            {
                ProductProperty compare = (ProductProperty) obj;
                // Two records with the same key, for example both 5, are equal even if their other
                // fields differ; two unsaved records both holding 0 are also equal.
                return object.Equals(compare.KeyValue(), this.KeyValue());
            }

            // Any other object falls back to reference equality.
            return base.Equals(obj);
        }
        public string DescriptorValue()
        {
            // Unlike ToString, this has no null guard.
            return Value.ToString();
        }
        
        public string DescriptorColumn()
        {
            return "Value";
        }
        public static string GetKeyColumn()
        {
            return "ProductPropertyId";
        }
        public static string GetDescriptorColumn()
        {
            return "Value";
        }
        
        
        
        /// <summary>
        /// Returns the Products related to this ProductProperty
        /// based on a foreign key value
        /// </summary>
        public IQueryable<Product> Products{
            get{
                // The query is rebuilt on every access, so it reflects this object's current
                // ProductId.
                IRepository<Product> repo= Product.GetRepo();
                return repo.GetAll().Where(items=>items.ProductId == this._ProductId);
            }
        }
        

        /// <summary>
        /// Returns the ProductDefinitionFields related to this ProductProperty
        /// based on a foreign key value
        /// </summary>
        public IQueryable<ProductDefinitionField> ProductDefinitionFields{
            get{
                IRepository<ProductDefinitionField> repo= ProductDefinitionField.GetRepo();
                // Matches on this record's ProductDefinitionFieldId, so at most one row is
                // expected for a valid id.
                return repo.GetAll().Where(items=>items.ProductDefinitionFieldId == this._ProductDefinitionFieldId);
            }
        }
        

	    #region ' Properties '


        private int _ProductPropertyId;
	    public int ProductPropertyId
	    {
	        get { return _ProductPropertyId; }
	        set{
	        	_ProductPropertyId = value;
	        // The column lookup depends on tbl, which Init sets; if the table has no such column,
	        // the change is not tracked.
	        IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name == "ProductPropertyId");
	        if(col!=null){
	            // The duplicate check keeps one entry per column, for example when Value is set
	            // twice.
	            if(_dirtyColumns.Any(x=>x.Name == col.Name)==false)
	        			_dirtyColumns.Add(col);
	        }
	   
		    }
	    }
	    
	    private string _Value;
	    public string Value
	    {
	        get { return _Value; }
	        set{
	        	_Value = value;
	        IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name == "Value");
	        if(col!=null){
	            if(_dirtyColumns.Any(x=>x.Name == col.Name)==false)
	        			_dirtyColumns.Add(col);
	        }
	   
		    }
	    }
	    
	    private int _ProductDefinitionFieldId;
	    public int ProductDefinitionFieldId
	    {
	        get { return _ProductDefinitionFieldId; }
	        set{
	        	_ProductDefinitionFieldId = value;
	        IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name == "ProductDefinitionFieldId");
	        if(col!=null){
	            if(_dirtyColumns.Any(x=>x.Name == col.Name)==false)
	        			_dirtyColumns.Add(col);
	        }
	   
		    }
	    }
	    
	    private int _ProductId;
	    public int ProductId
	    {
	        get { return _ProductId; }
	        set{
	        	_ProductId = value;
	        IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name == "ProductId");
	        if(col!=null){
	            if(_dirtyColumns.Any(x=>x.Name == col.Name)==false)
	        			_dirtyColumns.Add(col);
	        }
	   
		    }
	    }
	    

	    #endregion


	    #region Foreign Keys

	    /// <summary>
        /// Returns a ProductDefinitionField ActiveRecord object related to this ProductProperty
        /// 
        /// </summary>
        public ProductDefinitionField ProductDefinitionField
        {
            // Single throws unless exactly one related field matches the current id.
            get { return ProductDefinitionFields.Single(); }
            // Only the id is copied, which marks ProductDefinitionFieldId dirty; the related
            // object itself is not saved.
            set { this.ProductDefinitionFieldId = value.ProductDefinitionFieldId; }

        }
	    #endregion

        


	    private ZenvaLixDB _db;


        #region ' Query Builders '
        
        
        public DbCommand GetUpdateCommand()
        {
            // In test mode no SQL is built; an empty command from the provider is returned
            // instead.
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            else
				return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetInsertCommand()
        {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            else
				return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        public DbCommand GetDeleteCommand()
        {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            else
            	return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        #endregion



        #region ' Update, Insert, Save and Delete '

        public void Update()
        {
            Update(_db.DataProvider);
        }

        public void Update(IDataProvider provider)
        {
            // Skips the repository call when nothing is dirty, so an unchanged record produces no
            // write.
            if(_dirtyColumns.Count>0){
                _repo.Update(this, provider);
            }
        }

        public void Add()
        {
            Add(_db.DataProvider);
        }
        public void Add(SubSonic.DataProviders.IDataProvider provider)
        {
            // The repository's return value is treated as the new key and written back through
            // SetKeyValue before the record stops being new.
            SetKeyValue(_repo.Add(this,provider));
            _isNew = false;
        }

        public void Save()
        {
            Save(_db.DataProvider);
        }

        public void Save(SubSonic.DataProviders.IDataProvider provider)
        {
            // The new flag decides the operation: constructed objects insert, while objects from
            // SingleOrDefault or a successful Load update.
            if (_isNew)
            {
                this.Add(provider);
            }
            else
            {
                this.Update(provider);
            }
            // Cleared after either branch, so a second Save always takes the update path.
            _isNew = false;
        }
        
		public void Delete(SubSonic.DataProviders.IDataProvider provider)
		{
            // Deletes by the current key through this object's repository; the provider argument
            // is not used.
            _repo.Delete(KeyValue());
		}
		public void Delete()
		{
            Delete(_db.DataProvider);
		}
        public static void Delete(Expression<Func<ProductProperty, bool>> expression)
        {
			IRepository<ProductProperty> repo = GetRepo();
            // Deletes every row matching the predicate through the default-connection repository.
            repo.DeleteMany(expression);
        }
		#endregion
		
		
	   #region ' Load by param '


        /// <summary>
        /// Loads a record from an IDataReader to this ProductProperty object
        /// If you want to just load this object with the first record, then pass in true
        /// for the closeReader, otherwise you can pass in false and call Load multiple times.
        /// 
        /// You MUST close any readers that you pass into this method.
        /// </summary>
        /// <param name="rdr"></param>
        /// <param name="closeReader"></param>
        public void Load(IDataReader rdr, bool closeReader)
        {
            // Only one row is consumed; calling again with closeReader false reads the next row
            // into the same object.
            if (rdr.Read())
            {
                try
                {
            
                // Filling fields runs the property setters, so a loaded object also reports its
                // columns as dirty.
                rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                }
                catch
                {
                    // On a mapping failure the object is marked not loaded before the exception
                    // continues to the caller.
                    _isLoaded = false;
                    throw;
                }
            }
            else
            {
                // An exhausted reader leaves the fields and the new flag unchanged and only marks
                // the object not loaded.
                _isLoaded = false;
            }

            // The reader is disposed only when asked, and even when the read or mapping threw.
            if (closeReader)
                rdr.Dispose();
        }
        
        public void Load(IDataReader rdr)
        {
			 // This overload always closes the reader after one row.
			 Load(rdr, true);
        }
       	#endregion
       	
	}
}
