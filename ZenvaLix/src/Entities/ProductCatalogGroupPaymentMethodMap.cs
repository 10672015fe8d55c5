/*
 * Maps one row of a link table, tying a ProductCatalogGroupId to a PaymentMethodId, as an active
 * record built on SubSonic repositories. Each instance picks its repository in Init. That is a
 * shared in-memory TestRepository when the connection string is "test", and otherwise a
 * SubSonicRepository over ZenvaLixDB; the static query helpers make the same choice through
 * GetRepo. Property setters record changed columns, which Update checks before writing, and Save
 * routes to Add or Update from the new flag. The table schema is cached in a static field on first
 * construction, so Columns and the setters rely on some constructor having run once.
 */
using System;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Linq.Structure;
using SubSonic.Repository;
using SubSonic.Query;
using SubSonic.Extensions;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq; 
using System.Linq.Expressions;
using ZenvaLix.Licensing;
namespace ZenvaLix.Entities{
    /// <summary>
    /// Active record for a row of the ProductCatalogGroupPaymentMethodMap table.
    /// </summary>
	#pragma warning disable 1591
	#pragma warning restore 1591
    public partial class ProductCatalogGroupPaymentMethodMap : IActiveRecord {
        
        private static IList<ProductCatalogGroupPaymentMethodMap> TestItems;
		
		/// <summary>
		/// Shared by all instances and static helpers and created lazily by SetTestRepo, so every
		/// test-mode object sees the same item list.
		/// </summary>
		private static TestRepository<ProductCatalogGroupPaymentMethodMap> _testRepo;
		public bool TestMode;
		
		private IRepository<ProductCatalogGroupPaymentMethodMap> _repo;
		public void SetIsLoaded(bool isLoaded){
			_isLoaded= isLoaded;
		
		}

        private static void SetTestRepo() 
        {	
				// Keeps an existing repository, so repeated calls reuse one item list; only
				// ResetTestRepo forces a fresh one.
				_testRepo=_testRepo ?? new TestRepository<ProductCatalogGroupPaymentMethodMap>(new ZenvaLixDB());
		}

		public static void ResetTestRepo(){
			_testRepo=null;
            SetTestRepo();
		}
        
        /// <summary>
        /// Replaces the whole item set with the caller's list, whereas the other two overloads
        /// append to the current one.
        /// </summary>
        public static void Setup(List<ProductCatalogGroupPaymentMethodMap> testlist)
        {
            SetTestRepo();
            _testRepo._items=testlist;
        }
        public static void Setup(ProductCatalogGroupPaymentMethodMap item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        
        /// <summary>
        /// Appends testItems blank records whose ids are all zero; a zero or negative count adds
        /// nothing.
        /// </summary>
        public static void Setup(int testItems)
        {
            SetTestRepo();
            for(int i=0;i<testItems;i++){
                var item=new ProductCatalogGroupPaymentMethodMap();
                _testRepo._items.Add(item);
            }
            
        }


        /// <summary>
        /// Schema fetched from the first repository built, then shared by every instance
        /// afterwards.
        /// </summary>
        static ITable tbl;
       
        bool _isNew;
        bool _isLoaded;
        
        public bool IsNew(){
            return _isNew;
        }
       
        public void SetIsNew(bool isNew){
            _isNew=isNew;
        }
        
        public bool IsLoaded(){
            return _isLoaded;
        }
		
        /// <summary>
        /// True once any mapped property setter has run, even if it assigned the value already
        /// held.
        /// </summary>
        public bool IsDirty(){
            return _dirtyColumns.Count>0;
        }
        
        public List<IColumn> GetDirtyColumns(){
            return _dirtyColumns;
        }
		List<IColumn> _dirtyColumns;
        ZenvaLixDB _db;
        
        /// <summary>
        /// A null or empty connection string falls back to the shared ZenvaLixDB.Instance;
        /// providerName only matters otherwise.
        /// </summary>
        public ProductCatalogGroupPaymentMethodMap(string connectionString, string providerName){
            _db=string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString,providerName);
			Init();
        }
		
		void Init(){
			// Test mode is a case-insensitive match of the whole connection string against "test",
			// e.g. "TEST" qualifies but "test;x" does not.
			TestMode=_db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
			_dirtyColumns=new List<IColumn>();
			if(TestMode){
				SetTestRepo();
				_repo=_testRepo;
			}else {
				_repo=new SubSonicRepository<ProductCatalogGroupPaymentMethodMap>(_db);
			}
            // Only the first construction fills the static schema; later instances reuse it
            // whatever connection they were given.
            if (tbl==null){
                tbl=_repo.GetTable();
            }
			// New objects start as inserts, so Save on them calls Add.
			_isNew=true;
		}
        
        public ProductCatalogGroupPaymentMethodMap(){
            _db=ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns
        {
            get { return tbl.Columns; }
        }

		/// <summary>
        /// Creates an object loaded from the row matching the expression
        /// </summary>
        public ProductCatalogGroupPaymentMethodMap(Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression)
            : this() {
        	// Chains to the default constructor first so _repo and the schema exist before
        	// loading; _isLoaded then reports whether a row matched.
        	_isLoaded= _repo.Load(this, expression);
        }
		
        /// <summary>
        /// Builds a fresh repository on every call after LicensingService.AuthenticateLicense. An
        /// empty connection string creates a new ZenvaLixDB rather than using Instance. Test mode
        /// here comes from db.TestMode, not from the string check in Init.
        /// </summary>
        internal static IRepository<ProductCatalogGroupPaymentMethodMap> GetRepo(string connectionString,string providerName)
        {
            LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
            if (string.IsNullOrEmpty(connectionString)) {
				db = new ZenvaLixDB();
			}else {
				db=new ZenvaLixDB(connectionString,providerName);
			}
			
			IRepository<ProductCatalogGroupPaymentMethodMap> _repo;
			if(db.TestMode){
				SetTestRepo();
				_repo=_testRepo;
			}else {
				_repo=new SubSonicRepository<ProductCatalogGroupPaymentMethodMap>(db);
			}
            return _repo;
        }
        internal static IRepository<ProductCatalogGroupPaymentMethodMap> GetRepo()
        {

            return GetRepo("","");
        }
        /// <summary>
        /// Returns the first match instead of failing when several rows match, and null when none
        /// do; the returned object is marked loaded. E.g. with two matching rows, whichever the
        /// repository yields first is returned.
        /// </summary>
        public static ProductCatalogGroupPaymentMethodMap SingleOrDefault(Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression)
        {
            var _repo=GetRepo();
            var results = _repo.Find(expression);
            ProductCatalogGroupPaymentMethodMap single=null;
            if(results.Count()>0){
            			single=results.ToList().First();
            			single.SetIsLoaded(true);
					}
            
            return single;
        }

        public static ProductCatalogGroupPaymentMethodMap SingleOrDefault(Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression, string connectionString,string providerName)
        {
            var _repo=GetRepo(connectionString,providerName);
            var results = _repo.Find(expression);
            ProductCatalogGroupPaymentMethodMap single=null;
            if(results.Count()>0){
            			single=results.ToList().First();
            			single.SetIsLoaded(true);
					}
            
            return single;
        }        
        
        /// <summary>
        /// Wraps All in Any, so the predicate runs against the repository's full queryable.
        /// </summary>
        public static bool Exists(Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression,string connectionString, string providerName)
        {
            return ProductCatalogGroupPaymentMethodMap.All(connectionString, providerName).Any(expression);
           
        }
		  
        public static bool Exists(Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression)
        {
            return ProductCatalogGroupPaymentMethodMap.All().Any(expression);
           
        }
		
		 public static IList<ProductCatalogGroupPaymentMethodMap> Find(Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression) 
        {
            var _repo=GetRepo();
            return _repo.Find(expression).ToList();
        }
		
		public static IList<ProductCatalogGroupPaymentMethodMap> Find(Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression, string connectionString,string providerName) 
        {
            var _repo=GetRepo(connectionString,providerName);
            return _repo.Find(expression).ToList();
        }
        
        public static IQueryable<ProductCatalogGroupPaymentMethodMap> All(string connectionString,string providerName) {
            return GetRepo(connectionString,providerName).GetAll();
        }
        
        public static IQueryable<ProductCatalogGroupPaymentMethodMap> All() {
           return GetRepo().GetAll();
        }
		
        /// <summary>
        /// Sorting and page numbering follow the repository's GetPaged.
        /// </summary>
        public static PagedList<ProductCatalogGroupPaymentMethodMap> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString,string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<ProductCatalogGroupPaymentMethodMap> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<ProductCatalogGroupPaymentMethodMap> GetPaged(int pageIndex, int pageSize, string connectionString,string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(pageIndex, pageSize);
        }
        
        public static PagedList<ProductCatalogGroupPaymentMethodMap> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        
        /// <summary>
        /// PaymentMethodId serves as the key even though a row also carries ProductCatalogGroupId;
        /// the descriptor and ToString use it too.
        /// </summary>
        public string KeyName(){
            return "PaymentMethodId";
        }
        public object KeyValue() {
            return PaymentMethodId;
        }
        
        /// <summary>
        /// Null and DBNull leave the key unchanged. Any other value is converted to Int32 and
        /// written through the PaymentMethodId property by reflection, which also marks that column
        /// dirty.
        /// </summary>
        public void SetKeyValue(object value) {
            if (value !=null && value!=DBNull.Value) {
				var settable=value.ChangeTypeTo<System.Int32>();
				this.GetType().GetProperty(KeyName()).SetValue(this, settable, null);	            
			} 		
        }
        
        public override string ToString()
        {
            return PaymentMethodId.ToString();
        }
        
         /// <summary>
         /// Objects of exactly this type compare by PaymentMethodId alone, e.g. maps (group 1,
         /// method 5) and (group 2, method 5) are equal; subclasses and other types fall back to
         /// reference equality.
         /// </summary>
         public override bool Equals(object obj)
        {
			if(obj!=null && obj.GetType()==typeof(ProductCatalogGroupPaymentMethodMap)){
				var compare=(ProductCatalogGroupPaymentMethodMap)obj;
				
				return object.Equals(compare.KeyValue(), this.KeyValue());
			}else {
            	return base.Equals(obj);
			}
        }
        
        public string DescriptorValue()
        {
            return PaymentMethodId.ToString();
        }

        public string DescriptorColumn(){
            return "PaymentMethodId";
        }
        public static string GetKeyColumn()
        {
            return "PaymentMethodId";
        }
        public static string GetDescriptorColumn()
        {
            return "PaymentMethodId";
        }
        /// <summary>
        /// Groups whose id equals this row's ProductCatalogGroupId; the query is rebuilt on each
        /// access and runs only when enumerated.
        /// </summary>
        public IQueryable<ProductCatalogGroup> ProductCatalogGroups {
			get {
				var repo=ProductCatalogGroup.GetRepo();
				return repo.GetAll().Where(items=>items.ProductCatalogGroupId==_ProductCatalogGroupId);
			}
		}
		
		/// <summary>
		/// Same pattern as ProductCatalogGroups, filtered on PaymentMethodId.
		/// </summary>
		public IQueryable<PaymentMethod> PaymentMethods {
			get {
				var repo=PaymentMethod.GetRepo();
				return repo.GetAll().Where(items=>items.PaymentMethodId==_PaymentMethodId);
			}
		}
				        
        int _ProductCatalogGroupId;
	    public int ProductCatalogGroupId 
	    {
		    get { return _ProductCatalogGroupId; }
		    set {
				_ProductCatalogGroupId = value;
				// Looks the column up by name in the static schema; if it is missing, the value is
				// still stored but nothing is marked dirty.
				var col=tbl.Columns.SingleOrDefault(x=>x.Name=="ProductCatalogGroupId");
				if(col!=null){
					// Each column is recorded once however often it is set, so the dirty count is
					// at most the number of mapped columns.
					if(!_dirtyColumns.Any(x=>x.Name==col.Name)){					
						_dirtyColumns.Add(col);
					}
				}
			}
	    }
        int _PaymentMethodId;
	    public int PaymentMethodId 
	    {
		    get { return _PaymentMethodId; }
		    set {
				_PaymentMethodId = value;
				var col=tbl.Columns.SingleOrDefault(x=>x.Name=="PaymentMethodId");
				if(col!=null){
					if(!_dirtyColumns.Any(x=>x.Name==col.Name)){					
						_dirtyColumns.Add(col);
					}
				}
			}
	    }

	  
		/// <summary>
		/// In test mode this returns an empty command from the provider rather than SQL built from
		/// this object.
		/// </summary>
		public DbCommand GetUpdateCommand(){
			if(TestMode){
                return _db.DataProvider.CreateCommand();
            }
			return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
		}
		
		public DbCommand GetInsertCommand(){
			if(TestMode){
                return _db.DataProvider.CreateCommand();
            }
			return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
		}

		public DbCommand GetDeleteCommand(){
			if(TestMode){
                return _db.DataProvider.CreateCommand();
            }
			return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
		}
		
		public void Update() {
			this.Update(_db.DataProvider);
		}
		
		public void Update(IDataProvider provider){
			// Skips the write entirely when no setter has run on this object.
			if(_dirtyColumns.Count>0){
			_repo.Update(this,provider);
}
		}
		
        public void Add() {
            this.Add(_db.DataProvider);
        }        
        
        public void Add(IDataProvider provider) {
            // Stores the id the repository returns as the key, then clears the new flag so the
            // next Save updates instead of inserting.
            SetKeyValue(_repo.Add(this, provider));   
            _isNew=false;
        }        
        
        public void Save() {
            this.Save(_db.DataProvider);        
        }

        public void Save(IDataProvider provider) {
            if (_isNew) {
                Add(provider);
            } else {
                Update(provider);
            }
			// After either branch the record counts as existing in the table.
			_isNew=false;
        }
        public void Delete(IDataProvider provider) {
            // Deletes through _repo using the key value alone.
            _repo.Delete(KeyValue());
        }
        public void Delete() {
            Delete(_db.DataProvider);
        }
        /// <summary>
        /// Removes every row matching the expression through the default repository.
        /// </summary>
        public static void Delete(Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression) {
            var _repo = GetRepo();
            _repo.DeleteMany(expression);
        }
        
		public void Load(IDataReader rdr){
			Load(rdr, true);
		}
		
        /// <summary>
        /// Reads only the current first row. If mapping it throws, the loaded flag is cleared and
        /// the exception is rethrown.
        /// </summary>
        public void Load(IDataReader rdr,bool closeReader) {
            if(rdr.Read()){
                
                try
                {
                    rdr.Load(this);
                    _isNew=false;
					_isLoaded=true;
                }
                catch
                {
                    _isLoaded = false;
                    throw;
                }
            }else {
                // An empty reader leaves the object's values and new flag untouched.
                _isLoaded = false;
            }
            // Passing false leaves the reader open for the caller, e.g. to read further rows.
            if (closeReader)
                rdr.Dispose();
        }
    }
}
