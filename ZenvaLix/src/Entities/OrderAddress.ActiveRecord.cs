using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Linq.Expressions;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Query;
using SubSonic.Repository;
using SubSonic.SqlGeneration.Schema;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities { 
	/// <summary>
/// A class which represents the OrderAddress table.
/// </summary>
public class OrderAddress : IActiveRecord, IAddress {
	#region Design Time Test Data
	// used by the active record in design mode as a replacement for database calls
	private static IList<OrderAddress> TestItems;
	private static TestRepository<OrderAddress> _testRepo;
	public bool TestMode;
	private IRepository<OrderAddress> _repo;
	private static ITable tbl;
		
	public void SetIsLoaded(bool isLoaded){
		_isLoaded = isLoaded;
	}	
		//now we only want to set up the test repo when we request it
	private static void SetTestRepo() {
	    // The test repository is created only once and is reused until ResetTestRepo is called.
	    _testRepo = _testRepo ?? new TestRepository<OrderAddress>(new ZenvaLixDB());
	}
		
	public static void ResetTestRepo() {
	    // Clearing the field first makes SetTestRepo build a fresh repository, which drops all
	    // earlier test items.
	    _testRepo = null;
	    SetTestRepo();
	}
		
	/// <summary>
	/// Setup the list of test items for the design time data
	/// </summary>
	/// <param name="testlist">List of test items</param>
	public static void Setup(List<OrderAddress> testlist) {
	  SetTestRepo();
	  // This replaces the whole test item list, not appending to it.
	  _testRepo._items = testlist;
	}
	/// <summary>
	/// Setup a single test item for the design time data
	/// </summary>
	/// <param name="item">Item.</param>
	public static void Setup(OrderAddress item) {
	  SetTestRepo();
	  // This adds the item to the items already in the test repository.
	  _testRepo._items.Add(item);
	}
	/// <summary>
	/// Setup the number of test items for the design time data
	/// </summary>
	/// <param name="testItems">Number of balnk test items to add to the collection.</param>
	public static void Setup(int testItems) {
		SetTestRepo();
		for(int i = 0; i < testItems; i++){
			// Each blank item comes from the default constructor, so it starts new with no dirty
			// columns.
			OrderAddress item = new OrderAddress();
		    _testRepo._items.Add(item);
		}
	}
		
	#endregion
	private bool _isNew;
	private bool _isLoaded;
	private List<IColumn> _dirtyColumns;
	
	// can set up a design time default instance here
	private ZenvaLixDB _db;

	private int _OrderAddressId;
	private string _FirstName;
	private string _LastName;
	private string _EmailAddress;
	private string _PhoneNumber;
	private string _MobilePhoneNumber;
	private string _Line1;
	private string _Line2;
	private string _PostalCode;
	private string _City;
	private string _State;
	private int _CountryId;
	private string _Attention;
	private string _CompanyName;
	private string _AddressName;
	private int? _OrderId;

	public bool IsNew(){
		return _isNew;
	}

	public void SetIsNew(bool isNew){
		_isNew = isNew;
	}

	public bool IsLoaded(){
		return _isLoaded;
	}

	public bool IsDirty(){
		return _dirtyColumns.Count > 0;
	}

	public List<IColumn> GetDirtyColumns() {
		return _dirtyColumns;
	}

	public OrderAddress(string connectionString, string providerName) {
		_db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
		Init();
	}

	private void Init() {
		// Test mode depends only on this record's database instance's connection string. A connection
		// string of "test", in any letter case, routes this record to the in-memory test
		// repository instead of SubSonic.
		TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);

		// set properties from database
		_dirtyColumns = new List<IColumn>();

		if (this.TestMode) {
			SetTestRepo();
			_repo = _testRepo;
		} else {
			_repo = new SubSonicRepository<OrderAddress>(_db);
		}

		// The table schema is static and shared by every instance, so only the first instance
		// built reads it from the repository. Every column setter looks its column up in this
		// cached table.
		if (tbl == null) {
		    tbl = _repo.GetTable();
		}
		_isNew = true;
	}

	public OrderAddress() {
		_db = ZenvaLixDB.Instance;
		
		Init();
	}

	public IList<IColumn> Columns {
		get { 
			return tbl.Columns;
		}
	}

	public OrderAddress(Expression<Func<OrderAddress, bool>> expression)
		: this() {
		// The loaded flag records whether the repository found a row matching the expression. If
		// no row matches, the object stays new and unloaded.
		_isLoaded = _repo.Load(this, expression);
	}

	/* Recommended usage, pass in connection string information found in web.config, 
	 * providerName is the default you registered with microkernel */
	internal static IRepository<OrderAddress> GetRepo(string connectionString, string providerName) {
		// The license is checked on every repository request, so every static query, page, find
		// and delete goes through it.
		LicensingService.AuthenticateLicense();

		ZenvaLixDB _db;
		// An empty or null connection string falls back to the default database settings.
		// Otherwise the given connection string and provider are used.
		if (string.IsNullOrEmpty(connectionString))
			_db = new ZenvaLixDB();
		else
			_db = new ZenvaLixDB(connectionString, providerName);

		IRepository<OrderAddress> _repo;
		// This decision uses the newly built database's own test flag, not the TestMode field of
		// any instance.
		if (_db.TestMode) {
			SetTestRepo();
			_repo = _testRepo;
		} else {
			_repo = new SubSonicRepository<OrderAddress>(_db);
		}
		return _repo;
	}
	/* default repository use, assumes all settings from web.config, uses ZenvaLixDB() constructor */
	internal static IRepository<OrderAddress> GetRepo() {
		return GetRepo("","");
	}

	public static OrderAddress SingleOrDefault(Expression<Func<OrderAddress, bool>> expression) {    	
		var repo = GetRepo();
		var results = repo.Find(expression);
		OrderAddress single = null;
		// Only the first match is returned and marked as loaded, even when several rows match. The
		// result is null when nothing matches.
		if(results.Count() > 0){
			single = results.ToList()[0];
			single.SetIsLoaded(true);
			single.SetIsNew(false);
		}
		return single;
	}

	public static OrderAddress SingleOrDefault(Expression<Func<OrderAddress, bool>> expression, string connectionString, string providerName) {
		var repo = GetRepo(connectionString, providerName);
		var results = repo.Find(expression);
		OrderAddress single = null;
		if(results.Count() > 0){
			single = results.ToList()[0];
			single.SetIsLoaded(true);
			single.SetIsNew(false);
		}
		return single;
	}

	public static bool Exists(Expression<Func<OrderAddress, bool>> expression, string connectionString, string providerName) {
		// The expression is applied to the full queryable, so the provider decides whether the
		// filter runs in the database or in memory.
		return (All(connectionString, providerName).Any(expression));
	}
	public static bool Exists(Expression<Func<OrderAddress, bool>> expression) {
		return (All().Any(expression));
	}

	public static IList<OrderAddress> Find(Expression<Func<OrderAddress, bool>> expression) {
		var repo = GetRepo();
		return repo.Find(expression).ToList();
	}

	public static IList<OrderAddress> Find(Expression<Func<OrderAddress, bool>> expression, string connectionString, string providerName) {
		var repo = GetRepo(connectionString, providerName);
		return repo.Find(expression).ToList();
	}

	public static IQueryable<OrderAddress> All(string connectionString, string providerName) {
			return GetRepo(connectionString, providerName).GetAll();
	}

	public static IQueryable<OrderAddress> All() {
	    return GetRepo().GetAll();
	}

	public static PagedList<OrderAddress> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
		return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
	}

	public static PagedList<OrderAddress> GetPaged(string sortBy, int pageIndex, int pageSize) {
		return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
	}

	public static PagedList<OrderAddress> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
		return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
	}

	public static PagedList<OrderAddress> GetPaged(int pageIndex, int pageSize) {
		return GetRepo().GetPaged(pageIndex, pageSize);
	}

	/// <summary>
	/// Returns the default key name
	/// </summary>
	/// <returns></returns>
	public string KeyName() {
	    return "OrderAddressId";
	}

	/// <summary>
	/// Return the value of the current Primary Key
	/// </summary>
	/// <returns></returns>
	public object KeyValue() {
		return OrderAddressId;
	}

	public void SetKeyValue(object value) {
        // A null or DBNull key is ignored, and the current key is kept. Any other value is
        // converted to int before it is assigned.
        if (value != null && value != DBNull.Value) {
            var settable = value.ChangeTypeTo<int>();
            
            //set the value
            this.GetType().GetProperty(KeyName()).SetValue(this, settable, null);
        }
	}

	/// <summary>
	/// Return a string representation of this instance, using FirstName as the value
	/// </summary>
	/// <returns></returns>
	public override string ToString() {
		// A null FirstName gives an empty string.
		return this.FirstName ?? string.Empty;
	}

	/// <summary>
	/// Compare this instance to another using the primary key value.
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	public override bool Equals(object obj) {
		// Another OrderAddress is equal when its primary key is equal. Any other type falls back
		// to reference equality.
		if (obj != null && obj.GetType() == typeof(OrderAddress)) {
			var compare = (OrderAddress)obj;
			return object.Equals(compare.KeyValue(), this.KeyValue());
		} else
		    return base.Equals(obj);
	}


	/// <summary>
	/// Returns the default Descriptor value of this instance (based on DescriptorColumn)
	/// </summary>
	/// <returns></returns>
	public string DescriptorValue() {
		return this.FirstName.ToString();
	}

	/// <summary>
	/// Returns a string representation of the default Descriptor column
	/// </summary>
	/// <returns></returns>
	public string DescriptorColumn() {
		return "FirstName";
	}
	
	/// <summary>
	/// Returns the default primary key column name
	/// </summary>
	public static string GetKeyColumn() {
		return "OrderAddressId";
	}

	/// <summary>
	/// Returns the default descriptor column name (used for things like prop grid selected item label)
	/// </summary>
	public static string GetDescriptorColumn() {
		return "FirstName";
	}

    /// <summary>
	/// An IQueryable property exposing items from the Countries table matching the current .CountryId value
	/// </summary>
 	public IQueryable<Country> Countries {
 		get { 
 			var repo = Country.GetRepo();
 		    // The lambda reads the field when the query runs, not when this property is read. A
 		    // CountryId changed in between changes the result.
 		    return repo.GetAll().Where(items => items.CountryId == _CountryId);
 		}
 	}

    /// <summary>
	/// An IQueryable property exposing items from the PurchaseOrders table matching the current .OrderId value
	/// </summary>
 	public IQueryable<PurchaseOrder> PurchaseOrders {
 		get { 
 			var repo = PurchaseOrder.GetRepo();
 		    // The match is on OrderId, which may be null for an address not yet tied to an order.
 		    return repo.GetAll().Where(items => items.OrderId == _OrderId);
 		}
 	}

    /// <summary>
	/// An IQueryable property exposing items from the PurchaseOrders table matching the current .OrderAddressId value
	/// </summary>
 	public IQueryable<PurchaseOrder> PurchaseOrders2 {
 		get { 
 			var repo = PurchaseOrder.GetRepo();
 		    // This finds purchase orders that use this address as their billing address.
 		    return repo.GetAll().Where(items => items.BillingAddressId == _OrderAddressId);
 		}
 	}

    /// <summary>
	/// An IQueryable property exposing items from the Shipments table matching the current .OrderAddressId value
	/// </summary>
 	public IQueryable<Shipment> Shipments {
 		get { 
 			var repo = Shipment.GetRepo();
 		    // This finds shipments that are sent to this address.
 		    return repo.GetAll().Where(items => items.ShipmentAddressId == _OrderAddressId);
 		}
 	}

    #region Typed Columns

    public int OrderAddressId
    {
        get { return _OrderAddressId; }
        set
        {
            _OrderAddressId = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderAddressId");
            // Each column enters the dirty list at most once, matched by name. Assigning a value
            // marks the column dirty even if the value has not changed.
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string FirstName
    {
        get { return _FirstName; }
        set
        {
            _FirstName = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "FirstName");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string LastName
    {
        get { return _LastName; }
        set
        {
            _LastName = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "LastName");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string EmailAddress
    {
        get { return _EmailAddress; }
        set
        {
            _EmailAddress = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "EmailAddress");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string PhoneNumber
    {
        get { return _PhoneNumber; }
        set
        {
            _PhoneNumber = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "PhoneNumber");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string MobilePhoneNumber
    {
        get { return _MobilePhoneNumber; }
        set
        {
            _MobilePhoneNumber = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "MobilePhoneNumber");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string Line1
    {
        get { return _Line1; }
        set
        {
            _Line1 = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "Line1");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string Line2
    {
        get { return _Line2; }
        set
        {
            _Line2 = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "Line2");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string PostalCode
    {
        get { return _PostalCode; }
        set
        {
            _PostalCode = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "PostalCode");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string City
    {
        get { return _City; }
        set
        {
            _City = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "City");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string State
    {
        get { return _State; }
        set
        {
            _State = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "State");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public int CountryId
    {
        get { return _CountryId; }
        set
        {
            _CountryId = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "CountryId");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string Attention
    {
        get { return _Attention; }
        set
        {
            _Attention = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "Attention");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string CompanyName
    {
        get { return _CompanyName; }
        set
        {
            _CompanyName = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "CompanyName");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public string AddressName
    {
        get { return _AddressName; }
        set
        {
            _AddressName = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "AddressName");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    public int? OrderId
    {
        get { return _OrderId; }
        set
        {
            _OrderId = value;
            var col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderId");
            if (col != null && !(_dirtyColumns.Any(x => x.Name == col.Name)))
                _dirtyColumns.Add(col);
        }
    }

    #endregion

#region Query Accessor
	    /// <summary>
	    /// Gets the update command (for use with a Command Builder).
	    /// </summary>
	    /// <returns>An DbCommand that can be handmodified and executed when wrapping multiple commands into a transaction.</returns>
	    public DbCommand GetUpdateCommand() {
	        // In test mode an empty command from the provider is returned and no SQL is built.
	        if (TestMode) return _db.DataProvider.CreateCommand();
		    return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
	    }
	    /// <summary>
	    /// Gets the insert command with the data provider default sql added (will be slightly different depending on
	    /// whether you specified an insert query or a typed .ToInsert() when you used .OnSave())
	    /// </summary>
	    /// <returns>An DbCommand that can be used when wrapping multiple commands into a transaction.</returns>
	    public DbCommand GetInsertCommand() {
	        if (TestMode) return _db.DataProvider.CreateCommand();
		    return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
	    }

	    /// <summary>
	    /// Gets the delete command with the data provider default sql added (for a single record)
	    /// </summary>
	    /// <returns>An DbCommand that can be used when wrapping multiple commands into a transaction.</returns>
	    public DbCommand GetDeleteCommand() {
	        if (TestMode) return _db.DataProvider.CreateCommand();
		    return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
	    }

        public void Update() {
            Update(_db.DataProvider);
        }

        public void Update(IDataProvider provider) {
            // When no column is dirty, nothing is sent to the repository.
            if (_dirtyColumns.Count > 0) {
                _repo.Update(this, provider);
            }
        }
        public void Add() {
            Add(_db.DataProvider);
        }


        public void Add(IDataProvider provider) {
	        // The repository returns the generated key, and it is written back onto this instance.
	        SetKeyValue(_repo.Add(this, provider));
	        _isNew=false;
        }

	    public void Save() {
	        Save(_db.DataProvider);
	    }

	    public void Save(IDataProvider provider){
			// The new flag alone chooses between insert and update. It is cleared afterwards, so a
			// second Save on the same object updates instead of inserting again.
			if (_isNew) {
				Add(provider);
			} else {
				Update(provider);
			}
			_isNew=false;
		}

        public void Delete(IDataProvider provider){
            // The row is deleted by its primary key value alone.
            _repo.Delete(KeyValue());
        }
        
        public void Delete() {
            this.Delete(_db.DataProvider);
        }
		public static void Delete(Expression<Func<OrderAddress, bool>> expression) {
			var repo = GetRepo();
	        repo.DeleteMany(expression);
    	}
#endregion
    
#region Automated navigation to parent Tables
		
		public void Load(IDataReader rdr) {
            Load(rdr, true);
        }

        public void Load(IDataReader rdr, bool closeReader) {
            // Only one row is read from the reader. With no row the object is left unloaded and
            // its new flag is not changed.
            if(rdr.Read()) {
                try {
                    rdr.Load(this);
                    _isNew = false;
	                _isLoaded = true;
                } catch {
                	_isLoaded = false;
                	throw;
                }
            } else {
            	_isLoaded = false;
            }

	        // The reader is disposed only when the caller asks for it, so a caller passing false
	        // can keep reading later rows.
	        if (closeReader)
	            rdr.Dispose();
        }
	#endregion
#region IAddress Members

        /// <summary>
        /// The address id is the same value as the order address primary key.
        /// </summary>
        public int AddressId {
            get { return this.OrderAddressId; }
        }

        /// <summary>
        /// This copies a saved customer address into a new order address and inserts it at once.
        /// The key and OrderId are not copied, so the result has a fresh key and no order link
        /// until OrderId is set.
        /// </summary>
        public static OrderAddress Create(Address source) {
            var newItem = new OrderAddress
            {
                FirstName = source.FirstName,
                LastName = source.LastName,
                EmailAddress = source.EmailAddress,
                MobilePhoneNumber = source.MobilePhoneNumber,
                PhoneNumber = source.PhoneNumber,
                Line1 = source.Line1,
                Line2 = source.Line2,
                PostalCode = source.PostalCode,
                City = source.City,
                State = source.State,
                CountryId = source.CountryId,
                Attention = source.Attention,
                CompanyName = source.CompanyName,
                AddressName = source.AddressName
            };
            // After this call the new instance holds the key generated for the inserted row.
            newItem.Save();

            return newItem;
        }

    #endregion
}
}
