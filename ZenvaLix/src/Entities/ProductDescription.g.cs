using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq.Expressions;
using System;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Extensions;

namespace ZenvaLix.Entities
{
  /// <summary>
  /// A class which represents the ProductDescription table.
  /// </summary>
  public class ProductDescription : IActiveRecord
  {
    private static IList<ProductDescription> TestItems;
    
    static SubSonic.Repository.TestRepository<ProductDescription> _testRepo;
    public bool TestMode;
    
    
    SubSonic.Repository.IRepository<ProductDescription> _repo;

    static ITable tbl;

    

    private bool _isNew, _isLoaded;
    private List<IColumn> _dirtyColumns;

    private ZenvaLixDB _db;

    private int _ProductDescriptionId;
    private int _ProductId;
    private string _DisplayName;
    private string _ShortDescription;
    private string _LongDescription;
    private string _CultureCode;

    public void SetIsLoaded(bool isLoaded)
    {
        this._isLoaded = isLoaded;
    }

    private static void SetTestRepo(){
            _testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<ProductDescription>(new ZenvaLixDB());
            
        }
        public static void ResetTestRepo()
        {
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<ProductDescription> testlist)
        {
            SetTestRepo();
            _testRepo._items = testlist;
        }
        public static void Setup(ProductDescription item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
  
        public static void Setup(int testItems)
        {
            SetTestRepo();
            for (int i = 0; i < testItems; i++)
            {
               var itm= new ProductDescription();
                _testRepo._items.Add(itm);
            }
        }
        
    /// <summary>
        /// Determines if the object is new
        /// </summary>
        public bool IsNew()
        {
            return this._isNew;
        }      
        
        /// <summary>
        /// Sets if the object is new so you can do an Insert vs. an Update
        /// </summary>
        public void SetIsNew(bool isNew)
        {
            this._isNew = isNew;
        }



        /// <summary>
        /// Determines if the object has been Initialized (loaded from the database)
        /// </summary>
        public bool IsLoaded()
        {
            return this._isLoaded;
        }
        /// <summary>
        /// Determines if the object has been Modified
        /// </summary>
        public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }

       
        
        /// <summary>
        /// Returns a list of columns that are dirty
        /// </summary>
        public List<IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }

        public ProductDescription(string connectionString, string providerName)
        {
           _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
        void Init()
        {
           
            
            TestMode = (_db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase));
            _dirtyColumns = new List<IColumn>();

            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
                _repo = new SubSonic.Repository.SubSonicRepository<ProductDescription>(_db);

            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            _isNew = true;
        }
        public ProductDescription()
        {
           _db = ZenvaLixDB.Instance;
            Init();
        }
        
      
        public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }
      
        public ProductDescription(Expression<Func<ProductDescription, bool>> expression):this()
        { 
            _isLoaded = _repo.Load(this,expression);
        }
        internal static SubSonic.Repository.IRepository<ProductDescription> GetRepo(string connectionString, string providerName) {
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
                if (String.IsNullOrEmpty(connectionString))
                    db = new ZenvaLixDB();
                else
                    db = new ZenvaLixDB(connectionString, providerName);

            SubSonic.Repository.IRepository<ProductDescription> _repo;

            if (db.TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
               _repo = new SubSonic.Repository.SubSonicRepository<ProductDescription>(db);

            return _repo;
        }

        internal static SubSonic.Repository.IRepository<ProductDescription> GetRepo() {
            return GetRepo("", "");
        }
        
                
       
        public static ProductDescription SingleOrDefault(Expression<Func<ProductDescription, bool>> expression) {
            var _repo = GetRepo();
            var query = _repo.Find(expression);
            ProductDescription result=null;
            if (query.Count() > 0) {
          result = query.ToList()[0];
          result.SetIsLoaded(true);
          result.SetIsNew(false);
            }
            return result;
        }
        public static ProductDescription SingleOrDefault(Expression<Func<ProductDescription, bool>> expression,string connectionString, string providerName) {
            var _repo = GetRepo(connectionString, providerName);
            var query = _repo.Find(expression);
            ProductDescription result=null;
            if (query.Count() > 0) {
          result = query.ToList()[0];
          result.SetIsLoaded(true);
          result.SetIsNew(false);
            }
            return result;
        }
        public static bool Exists(Expression<Func<ProductDescription, bool>> expression,string connectionString, string providerName) {
           return ProductDescription.All(connectionString,providerName).Any(expression);
        }
        public static bool Exists(Expression<Func<ProductDescription, bool>> expression) {
            return ProductDescription.All().Any(expression);
        }
        public static IList<ProductDescription> Find(Expression<Func<ProductDescription, bool>> expression) {
            var _repo = GetRepo();
            return _repo.Find(expression).ToList();
        }
        public static IList<ProductDescription> Find(Expression<Func<ProductDescription, bool>> expression, string connectionString, string providerName) {
            var _repo = GetRepo(connectionString, providerName);
            return _repo.Find(expression).ToList();
        }
        public static IQueryable<ProductDescription> All(string connectionString, string providerName) {
            var _repo = GetRepo(connectionString, providerName);
            return _repo.GetAll();
        }
        public static IQueryable<ProductDescription> All() {
            var _repo = GetRepo();
            return _repo.GetAll();
        }

	
        public static PagedList<ProductDescription> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            var _repo = GetRepo(connectionString, providerName);
            return _repo.GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<ProductDescription> GetPaged(string sortBy, int pageIndex, int pageSize) {
            var _repo = GetRepo();
            return _repo.GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<ProductDescription> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            var _repo = GetRepo(connectionString, providerName);
            return _repo.GetPaged(pageIndex, pageSize);
        }
        public static PagedList<ProductDescription> GetPaged(int pageIndex, int pageSize) {
            var _repo = GetRepo();
            return _repo.GetPaged(pageIndex, pageSize);
        }

      
               
        public string KeyName() { return "ProductDescriptionId"; }
        public object KeyValue() { return this.ProductDescriptionId; }
        
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value) {
                var settable=value.ChangeTypeTo<int>();
                this.GetType().GetProperty(this.KeyName()).SetValue(this,settable,null);
            }
        }
        
        public override string ToString()
        {
            return this.DisplayName ?? String.Empty;
        }

	public override bool Equals(object obj)
	{
	   
		if(obj != null && obj.GetType() == typeof(ProductDescription))
		{
		    var compareTo = (ProductDescription)obj;
			return object.Equals(compareTo.KeyValue(), this.KeyValue());
		}
		return base.Equals(obj);
	}

        public string DescriptorValue() { return this.DisplayName.ToString(); }
        
        public string DescriptorColumn()  { return "DisplayName"; }

        public static string GetKeyColumn() { return "ProductDescriptionId"; }
        public static string GetDescriptorColumn() { return "DisplayName"; }

        #region ' Foreign Keys '
        
        public IQueryable<Product> Products{
            get {
                SubSonic.Repository.IRepository<Product> _repo;
                _repo= Product.GetRepo();
                return _repo.GetAll().Where(items=>items.ProductId == _ProductId);
            }
        }
        
        public IQueryable<ProductDescriptionProperty> ProductDescriptionProperties{
            get {
                SubSonic.Repository.IRepository<ProductDescriptionProperty> _repo;
                _repo= ProductDescriptionProperty.GetRepo();
                return _repo.GetAll().Where(items=>items.ProductDescriptionId == _ProductDescriptionId);
            }
        }
        #endregion

        #region Props
        
          
        public int ProductDescriptionId 
	    {
		    get
		    {
			    return this._ProductDescriptionId;
		    }
		    set
		    {
			    this._ProductDescriptionId=value;
				
					   var col=tbl.Columns.SingleOrDefault(x=>x.Name=="ProductDescriptionId");
					    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
						    this._dirtyColumns.Add(col);
				    
			    
		    }
	    }
	      
        public int ProductId 
	    {
		    get
		    {
			    return this._ProductId;
		    }
		    set
		    {
			    this._ProductId=value;
				
					   var col=tbl.Columns.SingleOrDefault(x=>x.Name=="ProductId");
					    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
						    this._dirtyColumns.Add(col);
				    
			    
		    }
	    }
	      
        public string DisplayName 
	    {
		    get
		    {
			    return this._DisplayName;
		    }
		    set
		    {
			    this._DisplayName=value;
				
					   var col=tbl.Columns.SingleOrDefault(x=>x.Name=="DisplayName");
					    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
						    this._dirtyColumns.Add(col);
				    
			    
		    }
	    }
	      
        public string ShortDescription 
	    {
		    get
		    {
			    return this._ShortDescription;
		    }
		    set
		    {
			    this._ShortDescription=value;
				
					   var col=tbl.Columns.SingleOrDefault(x=>x.Name=="ShortDescription");
					    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
						    this._dirtyColumns.Add(col);
				    
			    
		    }
	    }
	      
        public string LongDescription 
	    {
		    get
		    {
			    return this._LongDescription;
		    }
		    set
		    {
			    this._LongDescription=value;
				
					   var col=tbl.Columns.SingleOrDefault(x=>x.Name=="LongDescription");
					    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
						    this._dirtyColumns.Add(col);
				    
			    
		    }
	    }
	      
        public string CultureCode 
	    {
		    get
		    {
			    return this._CultureCode;
		    }
		    set
		    {
			    this._CultureCode=value;
				
					   var col=tbl.Columns.SingleOrDefault(x=>x.Name=="CultureCode");
					    if(col!=null && !this._dirtyColumns.Any(x=>x.Name==col.Name))
						    this._dirtyColumns.Add(col);
				    
			    
		    }
	    }
	   #endregion


        #region Typed Columns
        

		
	    public DbCommand GetUpdateCommand(){
            if(TestMode)
                return _db.DataProvider.CreateCommand();
            var upd=this.ToUpdateQuery(_db.Provider);
			return upd.GetCommand().ToDbCommand();
		}
	 
        public DbCommand GetInsertCommand(){
            if(TestMode)
                return _db.DataProvider.CreateCommand();
            var ins=this.ToInsertQuery(_db.Provider);
			return ins.GetCommand().ToDbCommand();
		}
		
		public DbCommand GetDeleteCommand()
		{
            if(TestMode)
                return _db.DataProvider.CreateCommand();
             var del=this.ToDeleteQuery(_db.Provider);
			return del.GetCommand().ToDbCommand();
		}
	    
	
		public void Update()
        {
                 Update(_db.DataProvider);
        }
        
        public void Update(IDataProvider provider)
        {
            if(this._dirtyColumns.Count>0)
                this._repo.Update(this,provider);
        }

        public void Add() {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider){
                this.SetKeyValue(this._repo.Add(this, provider));
                this._isNew = false;
        }
		
        public void Save() {
             this.Save(_db.DataProvider);
        }
        public void Save(IDataProvider provider) {
            if (this._isNew) {
                this.Add(provider);
            } else {
                this.Update(provider);
            }
            this._isNew = false;
        }
        public void Delete(IDataProvider provider)
        {
           
                this._repo.Delete(this.KeyValue());
        }
        public void Delete()
        {
       this.Delete(_db.DataProvider);
        }
        public static void Delete(Expression<Func<ProductDescription, bool>> expression) {
            var _repo = GetRepo();
            _repo.DeleteMany(expression);

        }
 
        #endregion
		


        #region IActiveRecord Members


        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }
        
        public void Load(IDataReader rdr, bool closeReader) {
            if (rdr.Read()) {
                try {
                    rdr.Load(this);
                    this._isNew = false;
                    this._isLoaded = true;
                } catch {
                    this._isLoaded = false;
                    throw;
                }
            } else {
                // NO Records Found
                this._isLoaded = false;
            }
            if (closeReader) 
                rdr.Dispose();
        }
        #endregion
    }
}
