using System;
using System.Collections.Generic;
using System.Linq;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Data;
using System.Data.Common;
using System.Linq.Expressions;
using SubSonic.SqlGeneration.Schema;
using SubSonic.Repository;
using SubSonic.Extensions;

using SubSonic;
using ZenvaLix.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Entities {
	/// <summary>
	/// Table: PurchaseOrder
	/// Primary Key: OrderId
	/// </summary>
	
    public class PurchaseOrder : IActiveRecord
    {

        #region Built-in testing
        static IList<PurchaseOrder> TestItems;
        
        static TestRepository<PurchaseOrder> _testRepo;
        IRepository<PurchaseOrder> _repo;
        static ITable tbl;
        bool _isNew;
        bool _isLoaded;
        List<IColumn> _dirtyColumns;
        ZenvaLixDB _db;
        public bool TestMode;

        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        }

        static void SetTestRepo() 
        {
            _testRepo = _testRepo ?? new TestRepository<PurchaseOrder>(new ZenvaLixDB());
        }
        public static void ResetTestRepo()
        {
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<PurchaseOrder> testlist) 
        {
            SetTestRepo();
            _testRepo._items = testlist;
        }
        public static void Setup(PurchaseOrder item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        public static void Setup(int testItems) 
        {
            SetTestRepo();
            for (int i = 0; i < testItems; i++)
            {
                PurchaseOrder item = new PurchaseOrder();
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
            return _dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }
        #endregion

        #region Constructors

        public PurchaseOrder(string connectionString, string providerName) {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        /// <summary>
        /// TestMode is on only when the connection string is exactly "test", ignoring case. It then
        /// routes everything to the shared in-memory repository.
        /// </summary>
        void Init()
        {
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonicRepository<PurchaseOrder>(_db);
            }
            // The table schema is cached in a static field on first use and shared by all
            // instances, whichever database the first one used.
            if (tbl == null)
            {
                tbl = _repo.GetTable();
            }
            // Every constructed instance starts as new. Only Load, or SetIsNew(false), makes Save
            // update instead of insert.
            _isNew = true;
            OnCreated();
        }

        public PurchaseOrder() {
            _db = ZenvaLixDB.Instance;
            Init();
        }
        #endregion

        #region Schema Accessor

        public IList<IColumn> Columns
        {
			get
	        {
                return tbl.Columns;
	        }
        }

        #endregion

        #region Get Queries

        public PurchaseOrder(Expression<Func<PurchaseOrder, bool>> expression)
            : this()
        {
            // _isLoaded is true only when a row matched. On no match the instance stays new, so a
            // later Save inserts it.
            _isLoaded = _repo.Load<PurchaseOrder>(this, expression);
        }

        /// <summary>
        /// The license is checked on every repository request, and so on every static query method.
        /// </summary>
        internal static IRepository<PurchaseOrder> GetRepo(string connectionString, string providerName)
        {
            Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            // An empty or null connection string falls back to the default database. Otherwise
            // both values are passed through.
            if (string.IsNullOrEmpty(connectionString))
            {
                 db = new ZenvaLixDB();                   
            }
            else
            {
               db = new ZenvaLixDB(connectionString, providerName);
            }
            
            IRepository<PurchaseOrder> repo;
            if (db.TestMode)
            {
                SetTestRepo();
                repo = _testRepo;
            }
            else
            {
                repo = new SubSonicRepository<PurchaseOrder>(db);
            }
            return repo;
        }

        internal static IRepository<PurchaseOrder> GetRepo() {
            return GetRepo("", "");
        }

        /// <summary>
        /// Returns a single item from a search criteria
        /// </summary>
        /// <param name="expression">The search criteria, ie: x => x.Name == "Thing"</param>
        /// <returns>PurchaseOrder</returns>
        public static PurchaseOrder SingleOrDefault(Expression<Func<PurchaseOrder, bool>> expression) {

            IRepository<PurchaseOrder> repo = GetRepo();
            var results = repo.Find(expression);
            PurchaseOrder single=null;
            // Count() runs the query and ToList() runs it again. Only the first result is kept,
            // and extra matches are ignored without error.
            if (results.Count() > 0) {
                single= results.ToList()[0];
                single.SetIsLoaded(true);
            }

            return single;
        }
        public static PurchaseOrder SingleOrDefault(Expression<Func<PurchaseOrder, bool>> expression, string connectionString, string providerName) {
            
            IRepository<PurchaseOrder> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            PurchaseOrder single=null;
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }              

            return single;
        }
        
        public static bool Exists(Expression<Func<PurchaseOrder, bool>> expression, string connectionString, string providerName) {
            return All(connectionString, providerName).Any(expression);
        }

        public static bool Exists(Expression<Func<PurchaseOrder, bool>> expression)
        {
            return All().Any(expression);
        }
        /// <summary>
        /// Returns a list from a search criteria
        /// </summary>
        /// <param name="expression">The search criteria, ie: x => x.Name == "Thing"</param>
        /// <returns>List<PurchaseOrder></returns>
        public static IList<PurchaseOrder> Find(Expression<Func<PurchaseOrder, bool>> expression) {
            IRepository<PurchaseOrder> repo = GetRepo();
            return repo.Find(expression).ToList();
          
        }

        /// <summary>
        /// Returns a list from a search criteria
        /// </summary>
        /// <param name="expression">The search criteria, ie: x => x.Name == "Thing"</param>
        /// <param name="connectionString">The connection string to use</param>
        /// <param name="providerName">The database provider to use</param>
        /// <returns>List<PurchaseOrder></returns>
        public static IList<PurchaseOrder> Find(Expression<Func<PurchaseOrder, bool>> expression, string connectionString,string providerName) {
            IRepository<PurchaseOrder> repo = GetRepo(connectionString,providerName);
            return repo.Find(expression).ToList();
          
        }

        /// <summary>
        /// Returns an IQueryable for all PurchaseOrders
        /// </summary>
        /// <param name="connectionString">The connection string to use</param>
        /// <param name="providerName">The database provider to use</param>
        /// <returns>IQueryable<PurchaseOrder></returns>
        public static IQueryable<PurchaseOrder> All(string connectionString,string providerName) {
            return GetRepo(connectionString,providerName).GetAll();
        }

        /// <summary>
        /// Returns an IQueryable for all PurchaseOrders
        /// </summary>
        /// <returns>IQueryable<PurchaseOrder></returns>
        public static IQueryable<PurchaseOrder> All() {
            return GetRepo().GetAll();
        }

        /// <summary>
        ///  Returns a page from the entire PurchaseOrders table from the DefaultConnection
        /// </summary>
        /// <param name="sortBy">The column to sort on</param>
        /// <param name="pageIndex">The page to return</param>
        /// <param name="pageSize">How many records per page to return</param>
        /// <param name="connectionString">The connection string to use</param>
        /// <param name="providerName">The database provider to use</param>
        /// <returns>PagedList<PurchaseOrder></returns>
        /// <remarks>Uses the SubSonic.Extensions.PagedList</remarks>
        public static PagedList<PurchaseOrder> GetPaged(string sortBy, int pageIndex, int pageSize,string connectionString,string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        /// <summary>
        ///  Returns a page from the entire PurchaseOrders table from the DefaultConnection
        /// </summary>
        /// <param name="sortBy">The column to sort on</param>
        /// <param name="pageIndex">The page to return</param>
        /// <param name="pageSize">How many records per page to return</param>
        /// <returns>PagedList<PurchaseOrder></returns>
        /// <remarks>Uses the SubSonic.Extensions.PagedList</remarks>
        public static PagedList<PurchaseOrder> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        /// <summary>
        /// Returns a page from the entire PurchaseOrders table
        /// </summary>
        /// <param name="pageIndex">The page index</param>
        /// <param name="pageSize">How many records on each page</param>
        /// <param name="connectionString">The connection string to use</param>
        /// <param name="providerName">The database provider to use</param>
        /// <returns>PagedList<PurchaseOrder></returns>
        /// <remarks>Uses the SubSonic.Extensions.PagedList</remarks>
        public static PagedList<PurchaseOrder> GetPaged(int pageIndex, int pageSize,string connectionString,string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(pageIndex,pageSize);
        }
        /// <summary>
        /// Returns a page from the entire PurchaseOrders table
        /// </summary>
        /// <param name="pageIndex">The page index</param>
        /// <param name="pageSize">How many records on each page</param>
        /// <returns>PagedList<PurchaseOrder></returns>
        /// <remarks>Uses the SubSonic.Extensions.PagedList</remarks>
        public static PagedList<PurchaseOrder> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex,pageSize);
        }
        #endregion
    
        #region Required PK Implementation
        public string KeyName(){ return "OrderId"; }
        public object KeyValue() { return OrderId; }
        /// <summary>
        /// Null and DBNull are ignored, so an insert that returns no key leaves OrderId unchanged.
        /// </summary>
        public void SetKeyValue(object value) { if (value != null && value!=DBNull.Value) OrderId = value.ChangeTypeTo<int>(); } 
        #endregion

        public override string ToString()
        {
            // A null OrderNumber gives an empty string.
            return OrderNumber ?? string.Empty;
        }
        /// <summary>
        /// Two different PurchaseOrder instances are equal when their OrderId matches, so all
        /// unsaved orders, with OrderId 0, are equal to one another. GetHashCode is not overridden
        /// to match.
        /// </summary>
        public override bool Equals(object obj)
        {
            
            if (obj != null && obj.GetType() == typeof(PurchaseOrder))
            {
                PurchaseOrder compare = (PurchaseOrder)obj;
                return compare.KeyValue().Equals(this.KeyValue());
            }
            else
            {
                return base.Equals(obj);
            }
        }

        public string DescriptorValue()
        {
            return OrderNumber.ToString();
        }

        public string DescriptorColumn()
        {
            return "OrderNumber";
        }

        public static string GetKeyColumn()
        {
            return "OrderId";
        }

        public static string GetDescriptorColumn()
        {
            return "OrderNumber";
        }

        #region Foreign Keys
        /// <summary>
        /// Returns a queryable collection of ProductCatalogGroup  based on ProductCatalogGroupId
        /// </summary>
        /// <returns>ProductCatalogGroup Queryable collection</returns>
        public IQueryable<ProductCatalogGroup> ProductCatalogGroups
        {
            get
            {
                IRepository<ProductCatalogGroup> repo = ProductCatalogGroup.GetRepo();
                return repo.GetAll().Where(items => items.ProductCatalogGroupId == _ProductCatalogGroupId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of Currency  based on CurrencyId
        /// </summary>
        /// <returns>Currency Queryable collection</returns>
        public IQueryable<Currency> Currencies
        {
            get
            {
                IRepository<Currency> repo = Currency.GetRepo();
                return repo.GetAll().Where(items => items.CurrencyId == _CurrencyId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of Customer  based on CustomerId
        /// </summary>
        /// <returns>Customer Queryable collection</returns>
        public IQueryable<Customer> Customers
        {
            get
            {
                IRepository<Customer> repo = Customer.GetRepo();
                return repo.GetAll().Where(items => items.CustomerId == _CustomerId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of OrderAddress  based on OrderId
        /// </summary>
        /// <returns>OrderAddress Queryable collection</returns>
        public IQueryable<OrderAddress> OrderAddresses
        {
            get
            {
                IRepository<OrderAddress> repo = OrderAddress.GetRepo();
                return repo.GetAll().Where(items => items.OrderId == _OrderId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of OrderProperty  based on OrderId
        /// </summary>
        /// <returns>OrderProperty Queryable collection</returns>
        public IQueryable<OrderProperty> OrderProperties
        {
            get
            {
                IRepository<OrderProperty> repo = OrderProperty.GetRepo();
                return repo.GetAll().Where(items => items.OrderId == _OrderId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of OrderLine  based on OrderId
        /// </summary>
        /// <returns>OrderLine Queryable collection</returns>
        public IQueryable<OrderLine> OrderLines
        {
            get
            {
                IRepository<OrderLine> repo = OrderLine.GetRepo();
                return repo.GetAll().Where(items => items.OrderId == _OrderId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of OrderStatusAudit  based on OrderId
        /// </summary>
        /// <returns>OrderStatusAudit Queryable collection</returns>
        public IQueryable<OrderStatusAudit> OrderStatusAudits
        {
            get
            {
                IRepository<OrderStatusAudit> repo = OrderStatusAudit.GetRepo();
                return repo.GetAll().Where(items => items.OrderId == _OrderId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of Payment  based on OrderId
        /// </summary>
        /// <returns>Payment Queryable collection</returns>
        public IQueryable<Payment> Payments
        {
            get
            {
                IRepository<Payment> repo = Payment.GetRepo();
                return repo.GetAll().Where(items => items.OrderId == _OrderId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of Shipment  based on OrderId
        /// </summary>
        /// <returns>Shipment Queryable collection</returns>
        public IQueryable<Shipment> Shipments
        {
            get
            {
                IRepository<Shipment> repo = Shipment.GetRepo();
                return repo.GetAll().Where(items => items.OrderId == _OrderId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of Discount  based on OrderId
        /// </summary>
        /// <returns>Discount Queryable collection</returns>
        public IQueryable<Discount> Discounts
        {
            get
            {
                IRepository<Discount> repo = Discount.GetRepo();
                return repo.GetAll().Where(items => items.OrderId == _OrderId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of OrderAddress9  based on BillingAddressId
        /// </summary>
        /// <returns>OrderAddress Queryable collection</returns>
        public IQueryable<OrderAddress> OrderAddresses9
        {
            get
            {
                IRepository<OrderAddress> repo = OrderAddress.GetRepo();
                return repo.GetAll().Where(items => items.OrderAddressId == _BillingAddressId);
            }
        }

        /// <summary>
        /// Returns a queryable collection of OrderStatus  based on OrderStatusId
        /// </summary>
        /// <returns>OrderStatus Queryable collection</returns>
        public IQueryable<OrderStatus> OrderStatuses
        {
            get
            {
                IRepository<OrderStatus> repo = OrderStatus.GetRepo();
                return repo.GetAll().Where(items => items.OrderStatusId == _OrderStatusId);
            }
        }

        #endregion

        #region Props

        int _OrderId;
        string _OrderNumber;
        int? _CustomerId;
        int _OrderStatusId;
        DateTime _CreatedDate;
        DateTime? _CompletedDate;
        int _CurrencyId;
        int _ProductCatalogGroupId;
        int? _BillingAddressId;
        string _Note;
        Guid _BasketId;
        decimal? _VAT;
        decimal? _OrderTotal;
        decimal? _ShippingTotal;
        decimal? _PaymentTotal;
        decimal? _TaxTotal;
        decimal? _SubTotal;
        Guid _OrderGuid;

	    public int OrderId 
	    {
		    get { return _OrderId; }
		    set
		    {
			    _OrderId = value;
			    // Every setter marks its column dirty even when the value does not change. Each
			    // column is listed at most once. Update writes only when this list is non-empty.
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderId");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public string OrderNumber 
	    {
		    get { return _OrderNumber; }
		    set
		    {
			    _OrderNumber = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderNumber");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public int? CustomerId 
	    {
		    get { return _CustomerId; }
		    set
		    {
			    _CustomerId = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "CustomerId");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public int OrderStatusId 
	    {
		    get { return _OrderStatusId; }
		    set
		    {
			    _OrderStatusId = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderStatusId");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public DateTime CreatedDate 
	    {
		    get { return _CreatedDate; }
		    set
		    {
			    _CreatedDate = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "CreatedDate");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public DateTime? CompletedDate 
	    {
		    get { return _CompletedDate; }
		    set
		    {
			    _CompletedDate = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "CompletedDate");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public int CurrencyId 
	    {
		    get { return _CurrencyId; }
		    set
		    {
			    _CurrencyId = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "CurrencyId");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public int ProductCatalogGroupId 
	    {
		    get { return _ProductCatalogGroupId; }
		    set
		    {
			    _ProductCatalogGroupId = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductCatalogGroupId");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public int? BillingAddressId 
	    {
		    get { return _BillingAddressId; }
		    set
		    {
			    _BillingAddressId = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "BillingAddressId");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public string Note 
	    {
		    get { return _Note; }
		    set
		    {
			    _Note = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "Note");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public Guid BasketId 
	    {
		    get { return _BasketId; }
		    set
		    {
			    _BasketId = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "BasketId");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public decimal? VAT 
	    {
		    get { return _VAT; }
		    set
		    {
			    _VAT = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "VAT");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public decimal? OrderTotal 
	    {
		    get { return _OrderTotal; }
		    set
		    {
			    _OrderTotal = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderTotal");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public decimal? ShippingTotal 
	    {
		    get { return _ShippingTotal; }
		    set
		    {
			    _ShippingTotal = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "ShippingTotal");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public decimal? PaymentTotal 
	    {
		    get { return _PaymentTotal; }
		    set
		    {
			    _PaymentTotal = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "PaymentTotal");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public decimal? TaxTotal 
	    {
		    get { return _TaxTotal; }
		    set
		    {
			    _TaxTotal = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "TaxTotal");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public decimal? SubTotal 
	    {
		    get { return _SubTotal; }
		    set
		    {
			    _SubTotal = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "SubTotal");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    public Guid OrderGuid 
	    {
		    get { return _OrderGuid; }
		    set
		    {
			    _OrderGuid = value;
			    var col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderGuid");
                if (col!=null && !_dirtyColumns.Any(x => x.Name==col.Name ))
                            _dirtyColumns.Add(col);
    			
		    }
	    }
	    
	    #endregion


	    #region IActiveRecord Members

	    public DbCommand GetUpdateCommand()
	    {
		    return TestMode ? _db.DataProvider.CreateCommand() : this
			    .ToUpdateQuery(_db.Provider)
			    .GetCommand()
			    .ToDbCommand();
	    }

	    public DbCommand GetInsertCommand()
	    {
		    return TestMode ? _db.DataProvider.CreateCommand() : this
			    .ToInsertQuery(_db.Provider)
			    .GetCommand()
			    .ToDbCommand();
	    }

	    public DbCommand GetDeleteCommand()
	    {
		    return TestMode ? _db.DataProvider.CreateCommand() : this
			    .ToDeleteQuery(_db.Provider)
			    .GetCommand()
			    .ToDbCommand();
	    }

	    public void Update()
	    {
		    Update(_db.DataProvider);
	    }

	    public void Update(IDataProvider provider)
	    {
		    // An order with nothing marked dirty causes no database call at all.
		    if (_dirtyColumns.Count > 0)
			    _repo.Update(this, provider);
	    }

	    public void Add()
	    {
		    Add(_db.DataProvider);
	    }

	    public void Add(IDataProvider provider)
	    {
		    // Writes the generated key back, so child rows created after Add can use OrderId.
		    SetKeyValue(_repo.Add(this, provider));
		    _isNew = false;
	    }

	    public void Save()
	    {
		    Save(_db.DataProvider);
	    }

	    public void Save(IDataProvider provider)
	    {
		    if (_isNew)
			    Add(provider);
		    else
			    Update(provider);
		    // Marked as not new even if Add or Update threw before this line is reached? No: an
		    // exception skips this line. Only a successful save clears the flag, so a failed
		    // insert is retried as an insert.
		    _isNew = false;
	    }

	    /// <summary>
	    /// The provider argument is not passed on. The delete goes through the repository chosen at
	    /// construction.
	    /// </summary>
	    public void Delete(IDataProvider provider)
	    {
		    _repo.Delete(KeyValue());
	    }

	    public void Delete()
	    {
		    Delete(_db.DataProvider);
	    }

	    public static void Delete(Expression<Func<PurchaseOrder, bool>> expression)
	    {
		    IRepository<PurchaseOrder> repo = GetRepo();
		    repo.DeleteMany(expression);
	    }

	    public void Load(IDataReader rdr)
	    {
		    Load(rdr, true);
	    }

	    public void Load(IDataReader rdr, bool closeReader)
	    {
		    // An empty reader leaves the instance unloaded and new without throwing. A failed
		    // mapping rethrows, and the reader is then not closed here.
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

        #region Custom Properties

        OrderAddress _billingAddress;
        Customer _customer;
        IList<OrderLine> _orderLines;

        /// <summary>
        /// The customer that'ts doing the purchases
        /// </summary>
        public Customer Customer
        {
            get
            {
                // The value loaded here is not stored back in _customer, so each read may query
                // again, unless LazyLoader itself caches it.
                return LazyLoader.Load(_customer,
                                       () => Customers.SingleOrDefault());
            }
            set
            {
                // Only the id is copied, and the cached _customer is left as it was. A null value
                // throws here.
                CustomerId = value.CustomerId;
            }
        }

        /// <summary>
        /// The "status" of the purchase - is it a basket or a full order
        /// </summary>
        public OrderStatus OrderStatus
        {
            // These getters query on every read. The setters throw on null, so an order's status,
            // currency and catalog group cannot be cleared through them.
            get { return OrderStatuses.SingleOrDefault(); }
            set { OrderStatusId = value.OrderStatusId; }
        }

        /// <summary>
        /// The currency that the customer are buying in
        /// </summary>
        public Currency BillingCurrency
        {
            get { return Currencies.SingleOrDefault(); }
            set { CurrencyId = value.CurrencyId; }
        }

        /// <summary>
        /// The productcatalog group which the customer are going shopping in from.
        /// </summary>
        public ProductCatalogGroup ProductCatalogGroup
        {
            get { return ProductCatalogGroups.SingleOrDefault(); }
            set { ProductCatalogGroupId = value.ProductCatalogGroupId; }
        }

        /// <summary>
        /// The billing address the customer has choosen for this order
        /// </summary>
        public OrderAddress GetBillingAddress()
        {
            if (BillingAddressId != null)
            {
                // The lookup is by address id alone, not by OrderId, so any OrderAddress row with
                // that id is returned.
                return LazyLoader.Load(_billingAddress,
                                       () =>
                                       OrderAddress.SingleOrDefault(a => a.OrderAddressId == BillingAddressId.Value));
            }
            return null;
        }

        /// <summary>
        /// Enum for OrderStatus; "Basket" og "Order"
        /// </summary>
        public enum StatusCode
        {
            /// <summary>
            /// If the status is "Basket" the items are in a shoppingbasket, and the customer has not finished shopping
            /// </summary>
            Basket = 1,
            /// <summary>
            /// When the status is "Order" the purchase has been committed as an order.
            /// </summary>
            Order = 2
        }

        /// <summary>
        /// Does an order being done in a shoppingbasket, or has it been committed and is a finished order
        /// </summary>
        public bool IsBasket
        {
            get
            {
                // Only status id 1 counts as a basket. Every other status id reads as not a
                // basket.
                return OrderStatusId == (int)StatusCode.Basket;
            }
        }

        public bool HasBillingAddress
        {
            get { return BillingAddressId != null; }
        }

        /// <summary>
        /// Runs from Init on every construction, so each new instance gets a fresh Guid and that
        /// column is marked dirty. Loading from the database then overwrites it with the stored
        /// value.
        /// </summary>
        void OnCreated()
        {
            if(OrderGuid == Guid.Empty)
            {
                OrderGuid = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Adds a product to the Order. Calculates tax, vat etc, and does all the calculations
        /// </summary>
        /// <param name="catalog">The product catalog that the product are added via</param>
        /// <param name="product">The product that you would like to add</param>
        /// <param name="quantity">The quantity to add</param>
        /// <returns>An order line</returns>
        public OrderLine AddProduct(ProductCatalog catalog, Product product, int quantity)
        {
            return AddProduct(catalog, product, quantity, true);
        }

        /// <summary>
        /// Adds a product to the Order. Calculates tax, vat etc, and does all the calculations
        /// </summary>
        /// <param name="catalog">The product catalog that the product are added via</param>
        /// <param name="product">the product that you would like to add</param>
        /// <param name="quantity">The quantity to add</param>
        /// <param name="addToExistingLine">Should the product be added to an existing line, or should a new line be generated</param>
        /// <returns>An order line</returns>
        public OrderLine AddProduct(ProductCatalog catalog, Product product, int quantity, bool addToExistingLine)
        {
            IPricingService pricingService = ObjectFactory.Instance.Resolve<IPricingService>();
            EntitiesV2.Product product1 = EntitiesV2.Product.SingleOrDefault(x => x.ProductId == product.ProductId);
            EntitiesV2.ProductCatalog productCatalog = EntitiesV2.ProductCatalog.SingleOrDefault(x => x.ProductCatalogId == catalog.ProductCatalogId);
            Money price = pricingService.GetProductPrice(product1, productCatalog.PriceGroup);
            // price.Value throws when the pricing service finds no price. The product is then not
            // added.
            return AddProduct(catalog, product, quantity, price.Value, addToExistingLine);
        }

        /// <summary>
        /// Adds a product to the Order. Calculates tax, vat etc, and does all the calculations
        /// </summary>
        /// <param name="catalog">The product catalog that the product are added via</param>
        /// <param name="product">the product that you would like to add</param>
        /// <param name="quantity">the quantity to add</param>
        /// <param name="unitPrice">Special override on price. Can be used if you want some kind of negotiated price</param>
        /// <param name="addToExistingLine">Should the product be added to an existing line, or should a new line be generated</param>
        /// <returns>An order line</returns>
        public OrderLine AddProduct(ProductCatalog catalog, Product product, int quantity, decimal unitPrice, bool addToExistingLine)
        {
            if (catalog == null)
                throw new ArgumentNullException("catalog");

            if (product == null)
                throw new ArgumentNullException("product");

            OrderLine line = null;
            // When a line with the same Sku and VariantSku exists, only its quantity grows. Its
            // price, VAT and name stay as they were when the line was first made. For example, a
            // line at 10 with quantity 2 plus 3 more at 12 becomes quantity 5 at 10.
            if (addToExistingLine)
            {
                line = GetOrderLineForProduct(product);

                if (line != null)
                    line.Quantity += quantity;
            }

            // A new line is built when the caller asked for one, or when no matching line exists.
            // Either way, line is never null when Save is called below.
            if (!addToExistingLine || line == null)
            {
                // The price group comes from the catalog, not from whatever price the caller
                // worked out. CreateOrderLine later reads VATRate from
                // catalog.PriceGroups.First(), which is a different lookup that may name a
                // different group.
                line = CreateOrderLine(catalog, product, quantity, new PriceGroupPrice{Price = unitPrice, PriceGroupId = catalog.PriceGroup.PriceGroupId});
            }

            line.Save();

            return line;
        }

        /// <summary>
        /// Creates an order line with price, quantity, vat, sku price etc on the basis of an unitprice.
        /// </summary>
        /// <param name="catalog">The productcatalog that the product are added via</param>
        /// <param name="product">the product that would be calculate the pricecalculation upon</param>
        /// <param name="quantity">the quantity of the product</param>
        /// <param name="unitPrice">the unitprice</param>
        /// <returns>OrderLine</returns>
        OrderLine CreateOrderLine(ProductCatalog catalog, Product product, int quantity, PriceGroupPrice unitPrice)
        {
            EntitiesV2.Product product1 = EntitiesV2.Product.SingleOrDefault(x => x.ProductId == product.ProductId);
            EntitiesV2.ProductCatalog productCatalog = EntitiesV2.ProductCatalog.SingleOrDefault(x => x.ProductCatalogId == catalog.ProductCatalogId);
            ITaxService taxService = ObjectFactory.Instance.Resolve<ITaxService>();

            decimal tax = 0;
            // Tax is worked out only for catalogs that show prices including VAT. Otherwise the
            // line's VAT stays 0 while VATRate is still copied from the price group.
            if (catalog.ShowPricesIncludingVAT)
            {
                tax = taxService.CalculateTax(product1, productCatalog.PriceGroup,new Money(unitPrice.Price.Value, productCatalog.PriceGroup.Currency)).Value;
            }

            string productName;

            if (product.HasDescription(Globalization.CultureCode))
            {
                productName = product.GetDescription(Globalization.CultureCode).DisplayName;
            }
            else
            {
                productName = product.Name;
            }


            OrderLine line = new OrderLine
                                 {
                                     OrderId = OrderId,
                                     Sku = product.Sku,
                                     VariantSku = product.VariantSku,
                                     ProductName = productName,
                                     Price = unitPrice.Price != null ? unitPrice.Price.Value : 0,
                                     VAT = tax,
                                     Quantity = quantity,
                                     Discount = 0,
                                     CreatedOn = DateTime.Now,
                                     VATRate = catalog.PriceGroups.First().VATRate
                                 };
            return line;
        }

        /// <summary>
        /// Retrieves the line corresponding to the catalog and sku given
        /// </summary>
        /// <param name="product">The product which is on the order line retrieved.</param>
        /// <returns>OrderLine</returns>
        OrderLine GetOrderLineForProduct(Product product)
        {
            // The match is on Sku and VariantSku only. The same product added through two catalogs
            // lands on one line. When several lines match, the first one returned is used.
            return OrderLines.FirstOrDefault(x => x.Sku == product.Sku && x.VariantSku == product.VariantSku);
        }

        #region Shipment Stuff

        /// <summary>
        /// Generates a new shipment on the order.
        /// </summary>
        /// <param name="shippingMethod">The shipping method used</param>
        /// <param name="shippingAddress">The address that the order is to be delivered to</param>
        /// <returns></returns>
        public Shipment CreateShipment(ShippingMethod shippingMethod, OrderAddress shippingAddress)
        {
            if (shippingMethod ==null)
                throw new ArgumentNullException("shippingMethod");

            if (shippingAddress == null)
                throw new ArgumentNullException("shippingAddress");

            return CreateShipment(shippingMethod, shippingAddress, false);
        }

        /// <summary>
        /// Generates a new shipment on the order.
        /// </summary>
        /// <param name="shippingMethod">The shipping method used</param>
        /// <param name="shippingAddress">The address that the order is to be delivered to</param>
        /// <param name="overwriteExisting">Should existing shipments on the order be overwritten or should a new shipment be generated </param>
        /// <returns></returns>
        public Shipment CreateShipment(ShippingMethod shippingMethod, OrderAddress shippingAddress,
                                       bool overwriteExisting)
        {
            if (shippingMethod == null)
                throw new ArgumentNullException("shippingMethod");

            if (shippingAddress == null)
                throw new ArgumentNullException("shippingAddress");

            Shipment shipment = null;
            // With overwriteExisting set, an existing shipment to the same address id is reused
            // and all of its fields are reset below. Otherwise a new shipment is always made.
            if (overwriteExisting)
                shipment = Shipments.Where(x => x.OrderAddresses.Where(y => y.OrderAddressId == shippingAddress.OrderAddressId).Any()).FirstOrDefault();

            // The shipment is returned without being saved, so the caller must call Save on it.
            if (shipment == null)
                shipment = new Shipment();

            shipment.ShippingMethodId = shippingMethod.ShippingMethodId;
            shipment.ShipmentAddressId = shippingAddress.OrderAddressId;
            shipment.OrderId = OrderId;

            shipment.ShipmentName = GetShipmentName(shippingMethod);
            shipment.CreatedOn = DateTime.Now;
            shipment.DeliveryNote = GetShipmentDeliveryNote(shippingMethod);

            ShippingMethodPrice price = shippingMethod.GetPriceForCurrency(CurrencyId);
            // A shipping method with no price in the order's currency gives a free shipment rather
            // than an error.
            shipment.ShipmentPrice = price != null ? price.Price : 0;

            return shipment;
        }

        /// <summary>
        /// The culture-specific display name is used when one exists. Otherwise the method's own
        /// Name is used.
        /// </summary>
        static string GetShipmentName(ShippingMethod shippingMethod)
        {
            if (shippingMethod.HasDescription(Globalization.CultureCode))
            {
                return shippingMethod.GetDescription(Globalization.CultureCode).DisplayName;
            }
            return shippingMethod.Name;
        }

        /// <summary>
        /// With no description for the current culture the note is an empty string, never null.
        /// </summary>
        static string GetShipmentDeliveryNote(ShippingMethod shippingMethod)
        {
            string shippingDeliveryNote = string.Empty;
            if (shippingMethod.HasDescription(Globalization.CultureCode))
            {
                shippingDeliveryNote = shippingMethod.GetDescription(Globalization.CultureCode).DeliveryText;
            }

            return shippingDeliveryNote;
        }
        #endregion


        /// <summary>
        /// Gets a shipping address that has been attached to the order. 
        /// </summary>
        /// <param name="addressName">The name of the address that should be retrieved</param>
        /// <returns>An order address</returns>
        public OrderAddress GetShippingAddress(string addressName)
        {
            foreach (Shipment shipment in Shipments)
            {
                // First() throws for a shipment with no address rows. Only the first address of
                // each shipment is compared, and the match is exact and case-sensitive.
                if (shipment.OrderAddresses.First().AddressName == addressName)
                    return shipment.OrderAddresses.First();
            }
            return null;
        }

        /// <summary>
        /// Retrieves a address associated with the order based an a specific name
        /// </summary>
        /// <param name="addressName">The name of the address</param>
        /// <returns>An order address</returns>
        public OrderAddress GetAddress(string addressName)
        {
            // This returns any address on the order with that name, billing or shipping. When
            // names repeat, the first row found wins.
            return OrderAddress.Find(x => x.AddressName == addressName && x.OrderId == OrderId).FirstOrDefault();
        }

        #endregion

        #region OrderProperties

        ///<summary>
        /// Returns the first orderproperty matching the key
        ///</summary>
        ///<param name="key">The key of orderproperty</param>
        ///<returns>OrderProperty</returns>
        public string this[string key]
        {
            // Setting a value finds the property by key without regard to case. If none exists it
            // creates one, and the row is saved at once rather than on the order's Save. Setting
            // an existing key overwrites its value and keeps the stored key's casing.
            set
            {
                // OrderId is copied into the new property, so the order must be saved first.
                // Otherwise the property is stored under OrderId 0.
                OrderProperty property = GetOrderProperty(key);

                if (property == null)
                {
                    property = new OrderProperty
                    {
                        OrderId = OrderId,
                        Key = key
                    };
                }
                property.Value = value;
                property.Save();
            }
            get
            {
                OrderProperty property = GetOrderProperty(key);

                // A missing key gives null rather than throwing. A stored null value also gives
                // null, so the two cases look the same to the caller.
                return property != null ? property.Value : null;
            }
        }

        /// <summary>
        /// Retrieves the first order property that matches the key
        /// </summary>
        /// <param name="key">The key of the OrderProperty</param>
        /// <returns>An OrderProperty</returns>
        OrderProperty GetOrderProperty(string key)
        {
            // SingleOrDefault throws if two order-level properties share a key that differs only
            // in case. The indexer setter is the code that keeps this to one row per key. Rows
            // with an OrderLineId belong to a line and are never matched here.
            return OrderProperties.Where(x => x.Key.ToUpper() == key.ToUpper() && x.OrderLineId == null).SingleOrDefault();
        }

        /// <summary>
        /// Returns all propertie that are associated with this order, and not with a specific orderline
        /// </summary>
        /// <returns>A list of OrderProperties</returns>
        public IList<OrderProperty> GetOrderProperties()
        {
            return OrderProperties.Where(x=>x.OrderLineId == null).ToList();
        }

        #endregion

        ///<summary>
        /// Deletes a purchase order and all the associations related to the order.
        ///</summary>
        public void DeepDelete()
        {
            // Children go first and the order itself last, so no line, payment, shipment, address,
            // property or audit row is left pointing at a deleted order. Properties are removed
            // before lines because a property can carry an OrderLineId. Shipments are removed
            // before addresses because a shipment holds a ShipmentAddressId. Nothing here runs in
            // a transaction, so a failure part way leaves the earlier groups deleted and the order
            // row still in place.
            OrderProperty.Delete(x => x.OrderId == OrderId);

            Shipment.Delete(x => x.OrderId == OrderId);

            OrderAddress.Delete(x => x.OrderId == OrderId);

            Payment.Delete(x => x.OrderId == OrderId);

            OrderStatusAudit.Delete(x => x.OrderId == OrderId);

            OrderLine.Delete(x => x.OrderId == OrderId);

            // This deletes by key through the instance repository, so OrderId must already hold
            // the saved key. On a new unsaved order OrderId is 0, so every delete above matches
            // rows with OrderId 0.
            Delete();
        }
    }
}
