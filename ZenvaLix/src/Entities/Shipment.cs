/*
 * Shipment is an active-record entity that reads and writes one table through a SubSonic
 * repository. Each instance picks its repository in Init: a static in-memory TestRepository when
 * the connection string is "test", otherwise a SubSonicRepository bound to its ZenvaLixDB.
 * Property setters record changed columns against a table schema that is cached statically by the
 * first constructor call. Save calls Add for new records and Update otherwise, and Update writes
 * only when some column is dirty. Static finders, paging, static Delete and the foreign-key
 * properties each build a fresh repository through GetRepo, which checks the license before
 * anything else.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.Reflection;
using SubSonic;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Query;
using SubSonic.Extensions;
using SubSonic.Repository;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities{
        public class Shipment: IActiveRecord {
        private static IList<Shipment> TestItems;
    
        /// <summary>
        /// A single test repository is used by every instance and by the static finders in test
        /// mode, so items set up once are visible to all of them until ResetTestRepo runs.
        /// </summary>
        private static TestRepository<Shipment> _testRepo;
        /// <summary>
        /// Init sets this when the connection string equals "test", ignoring case; the Get*Command
        /// methods check it to return blank commands instead of generated SQL.
        /// </summary>
        public bool TestMode; 
        /// <summary>
        /// This is the per-instance repository chosen in Init; Update, Add, Delete and the
        /// expression constructor all go through it.
        /// </summary>
        private IRepository<Shipment> _repo;
    
    
        #region Built-in testing
        /// <summary>
        /// The repository is created only when none exists, so repeated Setup calls add to the same
        /// item list.
        /// </summary>
        static void SetTestRepo(){
            _testRepo = _testRepo ?? new TestRepository<Shipment>(new ZenvaLixDB());
        }
        /// <summary>
        /// Dropping the repository before calling SetTestRepo yields a fresh one, discarding every
        /// item set up earlier.
        /// </summary>
        public static void ResetTestRepo(){
            _testRepo = null;
            SetTestRepo();
        }
        /// <summary>
        /// The repository's items are replaced with testlist rather than appended to.
        /// </summary>
        public static void Setup(List<Shipment> testlist){
            SetTestRepo();
            _testRepo._items=testlist;
        }
        public static void Setup(Shipment item){
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        /// <summary>
        /// Adds testItems default shipments, each built by the parameterless constructor; a count
        /// of zero or less adds nothing.
        /// </summary>
        public static void Setup(int testItems) {
            SetTestRepo();
            for(int i=0;i<testItems;i++){
                Shipment item =new Shipment();
                _testRepo._items.Add(item);
            }
        }
        #endregion


        #region ctor
        /// <summary>
        /// The schema is loaded from the first instance's repository and then shared by every
        /// setter and by Columns.
        /// </summary>
        static ITable tbl;
        /// <summary>
        /// This starts true in Init and becomes false after Add, Save or a Load that read a row.
        /// </summary>
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Each changed column is held here once, in the order it was first set.
        /// </summary>
        List<IColumn> _dirtyColumns;

        public void SetIsLoaded(bool isLoaded) {
            _isLoaded = isLoaded;
        }

        public bool IsNew() {
            return _isNew;
        }

        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }

        public bool IsLoaded() {
            return _isLoaded;
        }

        /// <summary>
        /// This becomes true as soon as any property setter finds its column in the schema.
        /// </summary>
        public bool IsDirty() {
            return _dirtyColumns.Count > 0; 
        }

        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }

        private void Init(){
            // TestMode must be known before the repository is chosen, and the repository must
            // exist before the schema can be read from it.
            TestMode = _db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns=new List<IColumn>();
            if(TestMode){
                SetTestRepo();
                _repo=_testRepo;
            } else {
                _repo = new SubSonicRepository<Shipment>(_db);
            }
            // Only the first instance to reach this point fetches the schema; later instances
            // reuse it.
            if(tbl == null){
                tbl = _repo.GetTable();
            }
            _isNew = true;
        }

        ZenvaLixDB _db;
        /// <summary>
        /// A null or empty connection string uses the shared ZenvaLixDB.Instance; otherwise both arguments are used.
        /// </summary>
        public Shipment(string connectionString, string providerName){
            _db=String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }
    
        public Shipment(){
            _db=ZenvaLixDB.Instance;
            Init();
        }
        public IList<IColumn> Columns{
            get{
                return tbl.Columns;
            }
        }
        /// <summary>
        /// The default constructor runs first, so _repo exists before Load. _isLoaded then records
        /// whether the repository filled this instance from a match.
        /// </summary>
        public Shipment(Expression<Func<Shipment, bool>> expression)
            : this()
        {
            _isLoaded = _repo.Load(this, expression);
        }
        #endregion
        
        #region Static Finders
        /// <summary>
        /// The first match is marked loaded and not new, so a later Save updates it rather than
        /// inserting. The result is null when nothing matches.
        /// </summary>
        public static Shipment SingleOrDefault(Expression<Func<Shipment, bool>> expression){
            var repo = GetRepo();
            var items = repo.Find(expression);
            Shipment single = null;
            if(items.Count()>0){
                single=items.ToList<Shipment>()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }
        public static Shipment SingleOrDefault(Expression<Func<Shipment, bool>> expression,string connectionString,string providerName){
            var repo = GetRepo(connectionString,providerName);
            var items = repo.Find(expression);
            Shipment single = null;
            if(items.Count()>0){
                single=items.ToList<Shipment>()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }
        /// <summary>
        /// The predicate is applied to the GetAll query of a repository for the given connection.
        /// </summary>
        public static bool Exists(Expression<Func<Shipment, bool>> expression,string connectionString,string providerName){
        return (All(connectionString,providerName).Any(expression));
        }
        public static bool Exists(Expression<Func<Shipment, bool>> expression){
        return (All().Any(expression));
    }
        public static IList<Shipment> Find(Expression<Func<Shipment, bool>> expression) {
            var repo = GetRepo();
            return repo.Find(expression).ToList();
        }
                public static IList<Shipment> Find(Expression<Func<Shipment, bool>> expression,string connectionString, string providerName) {
            var repo = GetRepo(connectionString,providerName);
            return repo.Find(expression).ToList();
        }
        public static IQueryable<Shipment> All(string connectionString, string providerName ){
            return GetRepo(connectionString,providerName).GetAll();
        }

        public static IQueryable<Shipment> All() {
            return GetRepo().GetAll();
        }

        public static PagedList<Shipment> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<Shipment> GetPaged(string sortBy, int pageIndex, int pageSize){
            return GetRepo().GetPaged(sortBy,pageIndex,pageSize);
        }

        public static PagedList<Shipment> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }

        public static PagedList<Shipment> GetPaged(int pageIndex, int pageSize){
            return GetRepo().GetPaged(pageIndex,pageSize);
        }

        /// <summary>
        /// The license check runs on every call, so every static query, paging call, static Delete
        /// and foreign-key property depends on it. An empty connection string yields a new
        /// ZenvaLixDB() rather than ZenvaLixDB.Instance, which the constructors use. Test mode is
        /// taken from _db.TestMode here, not from a comparison of the connection string.
        /// </summary>
        internal static IRepository<Shipment> GetRepo(string connectionString, string providerName) {
            LicensingService.AuthenticateLicense();

            ZenvaLixDB _db;
            if (String.IsNullOrEmpty(connectionString)) {
                _db = new ZenvaLixDB();
            } else {
                _db = new ZenvaLixDB(connectionString, providerName);
            }
            IRepository<Shipment> _repo;
            if (_db.TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<Shipment>(_db);
            }
            return _repo;
        }

        /// <summary>
        /// Empty strings send GetRepo to a default ZenvaLixDB.
        /// </summary>
        internal static IRepository<Shipment> GetRepo() {
            return GetRepo("", "");
        }

        #endregion

    
        public string KeyName(){
            return "ShipmentId";
        }
        public object KeyValue() {
            return ShipmentId;
        }

        /// <summary>
        /// Null and DBNull are ignored. Any other value is converted with ChangeTypeTo&lt;int&gt;,
        /// so a key of 42 returned as a decimal or long becomes 42. It is assigned by reflection
        /// through the ShipmentId setter, which also marks that column dirty.
        /// </summary>
        public void SetKeyValue(object value) {
            if (value != null && value != DBNull.Value)
	        {
                    int  _ShipmentId = value.ChangeTypeTo<int>();
                GetType().GetProperty(KeyName()).SetValue(this,_ShipmentId,null);
 
            }
        }
        
        /// <summary>
        /// Gives an empty string when ShipmentName is null.
        /// </summary>
        public override string ToString() {
            return ShipmentName ?? String.Empty;        
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj) {
            // A null obj is not equal. Two shipments are equal when their key values match, so two
            // unsaved records with key 0 count as equal.
            if (obj != null && obj.GetType() == typeof(Shipment)) {
	            Shipment compare=(Shipment)obj;
	            return object.Equals(compare.KeyValue(), this.KeyValue());	        

            }
            // For null or any other type this falls back to object.Equals, which is reference
            // equality.
            return base.Equals(obj);
        }
	
        /// <summary>
            /// Returns the value of the highest priority, non-key column - good for show
            /// </summary>
            /// <returns></returns>
        public string DescriptorValue() {
	        // ShipmentName must not be null here; unlike ToString, a null name raises a
	        // NullReferenceException.
	        return ShipmentName.ToString();
        }
        
        /// <summary>
        /// Returns the highest priority column name - good for show
        /// </summary>
        /// <returns></returns>
        public string DescriptorColumn() {
	        return "ShipmentName";
        }	
	
	    public static string GetKeyColumn() {
        return "ShipmentId";
    }

    public static string GetDescriptorColumn() {
        return "ShipmentName";
    }
		

    
    #region ' Foreign Keys '
    
    
    /// <summary>
    /// Returns a PurchaseOrder ActiveRecord object related to this Shipment
    /// 
    /// </summary>
    public IQueryable<PurchaseOrder> PurchaseOrders {
        // The query is built from a fresh repository on each access and filters on OrderId. It
        // captures this, so _OrderId is read when the query is enumerated, not when the property
        // is read.
        get {
            var repo=PurchaseOrder.GetRepo();
            return repo.GetAll().Where(items => items.OrderId==this._OrderId);
        }
    }
    
    
    /// <summary>
    /// Returns a OrderAddress ActiveRecord object related to this Shipment
    /// 
    /// </summary>
    public IQueryable<OrderAddress> OrderAddresses {
        get {
            var repo=OrderAddress.GetRepo();
            // Address rows are matched against the nullable ShipmentAddressId of this shipment.
            return repo.GetAll().Where(items => items.OrderAddressId==this._ShipmentAddressId);
        }
    }
    
    
    /// <summary>
    /// Returns a OrderLine ActiveRecord object related to this Shipment
    /// 
    /// </summary>
    public IQueryable<OrderLine> OrderLines {
        get {
            var repo=OrderLine.GetRepo();
            // Order lines are matched by their own key against the nullable OrderLineId of this
            // shipment.
            return repo.GetAll().Where(items => items.OrderLineId==this._OrderLineId);
        }
    }
    
    
    /// <summary>
    /// Returns a ShippingMethod ActiveRecord object related to this Shipment
    /// 
    /// </summary>
    public IQueryable<ShippingMethod> ShippingMethods {
        get {
            var repo=ShippingMethod.GetRepo();
            // Shipping methods are matched by key against ShippingMethodId.
            return repo.GetAll().Where(items => items.ShippingMethodId==this._ShippingMethodId);
        }
    }
	
    #endregion
    	
		
		#region ' Props '
		/// <summary>
		/// Writing these fields directly skips dirty tracking, so Update will not send such changes
		/// unless a setter also ran.
		/// </summary>
		private int _ShipmentId;
		private string _ShipmentName;
		private DateTime _CreatedOn;
		private decimal _ShipmentPrice;
		private int _ShippingMethodId;
		private int? _ShipmentAddressId;
		private string _DeliveryNote;
		private int? _OrderLineId;
		private int _OrderId;
		private string _TrackAndTrace;

		public int ShipmentId 
		{
			get { return _ShipmentId; }
			set 
			{ 
				_ShipmentId = value;
				// Every setter follows this pattern: store the value, look up its column by exact
				// name, and add the column once. Assigning the same value again still marks the
				// column dirty, and a name missing from the schema leaves nothing marked.
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ShipmentId");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
		public string ShipmentName 
		{
			get { return _ShipmentName; }
			set 
			{ 
				_ShipmentName = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ShipmentName");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
		public DateTime CreatedOn 
		{
			get { return _CreatedOn; }
			set 
			{ 
				_CreatedOn = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "CreatedOn");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
		public decimal ShipmentPrice 
		{
			get { return _ShipmentPrice; }
			set 
			{ 
				_ShipmentPrice = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ShipmentPrice");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
		public int ShippingMethodId 
		{
			get { return _ShippingMethodId; }
			set 
			{ 
				_ShippingMethodId = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ShippingMethodId");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
		public int? ShipmentAddressId 
		{
			get { return _ShipmentAddressId; }
			set 
			{ 
				_ShipmentAddressId = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ShipmentAddressId");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
		public string DeliveryNote 
		{
			get { return _DeliveryNote; }
			set 
			{ 
				_DeliveryNote = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "DeliveryNote");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
		public int? OrderLineId 
		{
			get { return _OrderLineId; }
			set 
			{ 
				_OrderLineId = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderLineId");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
		public int OrderId 
		{
			get { return _OrderId; }
			set 
			{ 
				_OrderId = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderId");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
		public string TrackAndTrace 
		{
			get { return _TrackAndTrace; }
			set 
			{ 
				_TrackAndTrace = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "TrackAndTrace");
                if (col != null) {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                        _dirtyColumns.Add(col);
                }
			}
		}
	    #endregion


    #region Methods
        /// <summary>
        /// In test mode this returns a blank command from the provider, with no SQL built from this
        /// record.
        /// </summary>
        public DbCommand GetUpdateCommand(){
            if (TestMode)
	        {
            return _db.DataProvider.CreateCommand();

	        } 
	        return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetInsertCommand(){
            if (TestMode)
	        {
            return _db.DataProvider.CreateCommand();

	        } 
	        return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetDeleteCommand(){
            if (TestMode)
	        {
            return _db.DataProvider.CreateCommand();

	        } 
	        return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }
    public void Update()
        {
            // The instance's own database provider is used.
            Update(_db.DataProvider);
        }
    public void Update(IDataProvider provider)
        {
            // An unchanged record makes no repository call. For example, a record fetched by
            // SingleOrDefault and then saved without changes writes nothing.
            if (_dirtyColumns.Count>0)
            {
                _repo.Update(this,provider);
            }
        }
    
    public void Add()
        {
            Add(_db.DataProvider);
        }
    public void Add(IDataProvider provider)
        {
            // CreatedOn is overwritten with local time, which also marks that column dirty. The
            // key returned by the repository is then written back through SetKeyValue.
            this.CreatedOn = DateTime.Now;
            this.SetKeyValue(_repo.Add(this,provider));
            _isNew = false;
        }
    
    public void Save()
        {
            Save(_db.DataProvider);
        }
    /// <summary>
    /// Save inserts when the record is new and updates it otherwise; either way the record counts
    /// as not new afterwards.
    /// </summary>
    public void Save(IDataProvider provider){
            if (_isNew)
            {
                Add(provider);
            }
            else
                Update(provider);
        
            _isNew=false;
        }
    public void Delete(IDataProvider provider)
        {
            // The row is deleted by its key value through _repo.
            _repo.Delete(this.KeyValue());
        }
    public void Delete()
        {
            Delete(_db.DataProvider);
        }
    /// <summary>
    /// Every row matching the expression is deleted through a fresh repository from GetRepo.
    /// </summary>
    public static void Delete(Expression<Func<Shipment, bool>> expression)
        {
            var repo=Shipment.GetRepo();
            repo.DeleteMany(expression);
        }
            #endregion

	#region Load helpers
	/// <summary>
	/// This overload closes the reader after reading.
	/// </summary>
	public void Load(IDataReader rdr) {
		Load(rdr, true);
	}
	/// <summary>
	/// Only the next row is read. With no row, _isLoaded becomes false and the fields stay
	/// unchanged. A mapping failure resets _isLoaded and rethrows, and in that case the method
	/// exits before the reader can be disposed.
	/// </summary>
	public void Load(IDataReader rdr, bool closeReader) {
		if (rdr.Read()) {
			try {
				rdr.Load(this);
                _isNew = false;
				_isLoaded=true;
			} catch {
                _isLoaded = false;
				throw;
			}
            
		} else {
			_isLoaded=false;
		}
		if(closeReader){
			rdr.Dispose();
		}
	}
    #endregion
    
}
}
