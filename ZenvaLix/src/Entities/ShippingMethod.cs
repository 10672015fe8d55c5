/*
 * Maps one row of the ShippingMethod table to an active-record object and adds shipping queries on
 * top of it. Each instance gets a repository in Init: either a SubSonic repository over the
 * database or, when the connection string is "test", a static in-memory test repository shared by
 * every instance. The static helpers get a repository on each call through GetRepo. Column setters
 * record which columns changed, and Save chooses Add or Update from the new flag; Update writes
 * only when some column is dirty. Delete only sets the Deleted flag, which the country lookup
 * filters on, while Destroy removes rows, and shipping services are built from configuration and
 * matched to a method through its ServiceName.
 */
using System;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Data;
using SubSonic.Extensions;
using SubSonic.Query;
using System.Data.Common;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SubSonic.Repository;
using System.Reflection;
/*
 This is an object class and represents a record in the table 'ShippingMethod'.
 Primary Key: 'ShippingMethodId'
 Foreign Keys: 'PaymentMethod' via the PaymentMethodId column
; 'Shipment' via the ShippingMethodId column
; 'ProductCatalogGroupShippingMethodMapings' via the ShippingMethodId column
; 'ShippingMethodCountry' via the ShippingMethodId column
; 'ShippingMethodDescription' via the ShippingMethodId column
; 'ShippingMethodPaymentMethod' via the ShippingMethodId column
; 'ShippingMethodPrice' via the ShippingMethodId column 
*/
namespace ZenvaLix.Entities {
	/// <summary>
	/// This is an object class and represents a record in the table 'ShippingMethod'<br/>
	/// Primary Key: 'ShippingMethodId'<br/>
	/// Foreign Keys: 'PaymentMethod' via the PaymentMethodId column; 'Shipment' via the ShippingMethodId column; 'ProductCatalogGroupShippingMethodMapings' via the ShippingMethodId column; 'ShippingMethodCountry' via the ShippingMethodId column; 'ShippingMethodDescription' via the ShippingMethodId column; 'ShippingMethodPaymentMethod' via the ShippingMethodId column; 'ShippingMethodPrice' via the ShippingMethodId column.
	/// </summary>
	public class ShippingMethod:IActiveRecord {
		/// <summary>
		/// Starts true in Init and is cleared by Add, Save and a successful Load; Save uses it to
		/// choose between insert and update.
		/// </summary>
		bool _isNew;
		/// <summary>
		/// Records whether a stored row was found and mapped into this object; set by the
		/// expression constructor, Load, the static SingleOrDefault and SetIsLoaded.
		/// </summary>
		bool _isLoaded;
		/// <summary>
		/// Set by Init when the connection string is "test"; in that mode the Get*Command methods
		/// return empty commands.
		/// </summary>
		public bool TestMode = false;
	    
		/// <summary>
		/// The database this instance was constructed against; its data provider is the default for
		/// Update, Add, Save and Delete.
		/// </summary>
		ZenvaLixDB _db;
		/// <summary>
		/// Static, so one test repository and its item list serve every instance and static helper
		/// until ResetTestRepo replaces it.
		/// </summary>
		static SubSonic.Repository.TestRepository<ZenvaLix.Entities.ShippingMethod> _testRepo;
		static IList<ShippingMethod> TestItems = new List<ShippingMethod>();
		SubSonic.Repository.IRepository<ZenvaLix.Entities.ShippingMethod> _repo;
		/// <summary>
		/// Table schema shared by all instances, fetched once by the first Init and read by the
		/// column setters and Columns.
		/// </summary>
		static ITable tbl;
		/// <summary>
		/// Columns whose setter has run on this instance, each held once; IsDirty and Update depend
		/// on it being non-empty.
		/// </summary>
		List<IColumn> _dirtyColumns;

		/// <summary>
		/// Gets the description for this ShippingMethod.
		/// </summary>
		/// <param name="cultureCode">Culture code.</param>
		/// <returns>A translated description.</returns>
		public ShippingMethodDescription GetDescription(string cultureCode)
		{
			// The existence check runs through the static Exists, filtered by method id and
			// culture. The row is then fetched through the ShippingMethodDescriptions relation,
			// where SingleOrDefault throws if this method has two descriptions with the same
			// culture code.
			ShippingMethodDescription description;
			if(ShippingMethodDescription.Exists(d => d.ShippingMethodId == this.ShippingMethodId && d.CultureCode.Equals(cultureCode)))
				description = ShippingMethodDescriptions.SingleOrDefault(d => d.CultureCode.Equals(cultureCode));
			else
				description = new ShippingMethodDescription { ShippingMethodId = this.ShippingMethodId, CultureCode = cultureCode };

			// When no description exists for the culture, the result is a new object carrying this
			// method's id and the culture code rather than null.
			return description;
		}

		/// <summary>
		/// Determines whether the specified culture code has description.
		/// </summary>
		/// <param name="cultureCode">Culture code.</param>
		/// <returns>
		/// 	<c>true</c> if the specified culture code has description; otherwise, <c>false</c>.
		/// </returns>
		public bool HasDescription(string cultureCode)
		{
			// Answers from the loaded flag of whatever GetDescription returns, not from a separate
			// existence query.
			return GetDescription(cultureCode).IsLoaded();
		}


		/// <summary>
		/// Gets the shipping methods for country.
		/// </summary>
		/// <param name="country">The country.</param>
		/// <returns>A list of available shipping methods for specified country</returns>
		public static IList<ShippingMethod> GetShippingMethodsForCountry(Country country)
		{
			// Inner join of all shipping methods with the method-country link rows, kept only for
			// the given country and when the method is not soft-deleted. A method with two link
			// rows for that country appears twice. country must not be null, since its CountryId
			// is read in the filter.
			var shippingMethodsForCountry = from s in ShippingMethod.All()
											join relation in
												ShippingMethodCountry.All()
												on s.ShippingMethodId equals relation.ShippingMethodId
											where
												relation.CountryId == country.CountryId &&
												s.Deleted == false
											select s;
			
			// ToList executes the query here, so the caller gets a materialized list rather than a
			// deferred query.
			return shippingMethodsForCountry.ToList();
		}

		/// <summary>
		/// Gets the eligible countries.
		/// </summary>
		/// <returns></returns>
		public IList<Country> GetEligibleCountries()
		{
			// Joins every country with this method's link rows and drops countries flagged
			// Deleted. The links are matched by this instance's current ShippingMethodId, so an
			// unsaved object finds only links for its key value.
			var eligibleCountries = from c in Country.All()
									join relation in
										this.ShippingMethodCountries
										on c.CountryId equals relation.CountryId
									where
										c.Deleted == false
									select c;
			return eligibleCountries.ToList();
		}

		/// <summary>
		/// Gets the eligible payment methods.
		/// </summary>
		/// <returns></returns>
		public IList<PaymentMethod> GetEligiblePaymentMethods()
		{
			//payment methods are filtted to get only not deleted ones - (p.Deleted == false)
			var eligiblePMs = from p in PaymentMethod.All()
							  join relation in
								  this.ShippingMethodPaymentMethods
								  on p.PaymentMethodId equals relation.PaymentMethodId
							  where
								  p.Deleted == false
							  select p;
			// Materializes payment methods reached through this method's
			// ShippingMethodPaymentMethods link rows, leaving out soft-deleted payment methods.
			return eligiblePMs.ToList();
		}

		/// <summary>
		/// Gets the eligible catalog groups.
		/// </summary>
		/// <returns></returns>
		public IList<ProductCatalogGroup> GetEligibleCatalogGroups()
		{
			// Catalog groups are reached through the ProductCatalogGroupShippingMethodMaps link
			// rows, and soft-deleted groups are left out; a group linked twice appears twice.
			var eligiblePcgs = from g in ProductCatalogGroup.All()
							   join relation in
								   this.ProductCatalogGroupShippingMethodMaps
								   on g.ProductCatalogGroupId equals relation.ProductCatalogGroupId
							   where
								   g.Deleted == false
							   select g;
			return eligiblePcgs.ToList();
		}

		/// <summary>
		/// Gets the rate for currency.
		/// </summary>
		/// <param name="currencyId">Currency id.</param>
		/// <returns></returns>
		public ShippingMethodPrice GetPriceForCurrency(int currencyId)
		{
			// Returns null when no price row exists for currencyId. SingleOrDefault throws when
			// two rows for this method share that currency.
			return ShippingMethodPrices.SingleOrDefault(p => p.CurrencyId == currencyId);
		}

		/// <summary>
		/// Builds a new instance of every configured shipping service on each call, using each
		/// type's public parameterless constructor, and returns them in configuration order.
		/// </summary>
		public static IList<ZenvaLix.Transactions.Shipping.IShippingMethodService> GetShippingMethodServices() {
			var retList = new List<ZenvaLix.Transactions.Shipping.IShippingMethodService>();
			foreach(ZenvaLix.Infrastructure.Configuration.ShippingMethodServiceElement componentElement in ZenvaLix.Infrastructure.Configuration.CommerceConfiguration.Orders.ShippingMethodServices) {
				// The as-cast yields null for a type that does not implement
				// IShippingMethodService, and that null is turned into a configuration error
				// naming the element.
				var shippingService = Activator.CreateInstance(componentElement.Type) as ZenvaLix.Transactions.Shipping.IShippingMethodService;
				if(shippingService == null) {
					throw new System.Configuration.ConfigurationErrorsException(string.Format("Shipping Method Service '{0}' does not implement interface '{1}'.", componentElement.Name, typeof(ZenvaLix.Transactions.Shipping.IShippingMethodService).FullName));
				}
				// The configuration name overwrites any name the service set for itself, and
				// GetShippingMethodService matches against this value.
				shippingService.Name = componentElement.Name;
				retList.Add(shippingService);
			}
			return retList;
		}
		
		public static ZenvaLix.Transactions.Shipping.IShippingMethodService GetShippingMethodService(string serviceName) {
			// Case-insensitive ordinal match, so "Express" and "express" name the same service.
			// Returns null when nothing matches and throws when two configured names differ only
			// in case. Every call instantiates all configured services.
			return GetShippingMethodServices().SingleOrDefault(svc => svc.Name.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
		}
		
		public ZenvaLix.Transactions.Shipping.IShippingMethodService GetShippingMethodService() {
			// Resolves this record's ServiceName column against the configuration; a null or
			// unknown name gives null.
			return GetShippingMethodService(ServiceName);
		}
		public void SetIsLoaded(bool isLoaded){
			_isLoaded = isLoaded;
		}
		
		static void SetTestRepo(){
			// Creates the shared test repository only when none exists, so repeated calls keep its
			// items.
			_testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<ShippingMethod>(new ZenvaLixDB());
		}
		public static void ResetTestRepo(){
			// Discards the shared repository and its items, then creates an empty one.
			_testRepo = null;
			SetTestRepo();
		}
		public static void Setup(List<ShippingMethod> testlist){
			SetTestRepo();
			// Assigns the given list itself, not a copy, so later changes to that list show up in
			// the repository.
			_testRepo._items = testlist;
		}
		public static void Setup(ShippingMethod item){
			SetTestRepo();
			// Appends to whatever items are already set up rather than replacing them.
			_testRepo._items.Add(item);
		}
		/// <summary>
		/// Adds testItems default-constructed instances; a count of zero or less adds nothing. Each
		/// new ShippingMethod runs Init, which keeps this same shared repository when in test mode.
		/// </summary>
		public static void Setup(int testItems) {
			SetTestRepo();
			for(int i = 0; i < testItems; i++) {
				var item = new ShippingMethod();
				_testRepo._items.Add(item);
			}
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

		public bool IsDirty() {
			// True once any column setter has run, even if it assigned the value already held.
			return _dirtyColumns.Count > 0;
		}

		public List<IColumn> GetDirtyColumns() {
			return _dirtyColumns;
		}

		/// <summary>
		/// A null or empty connection string takes the shared database instance as in the
		/// parameterless constructor; otherwise both arguments are used.
		/// </summary>
		public ShippingMethod(string connectionString, string providerName) {
			// Init must run after _db is assigned, because it reads the connection string to
			// choose between the test repository and a database repository.
			_db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
		}
		void Init() {
			// Only the connection string "test", in any letter case, switches on test mode.
			TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
			_dirtyColumns = new List<IColumn>();

			if(TestMode) {
				SetTestRepo();
				_repo = _testRepo;
			} else {
				_repo = new SubSonicRepository<ShippingMethod>(_db);
			}
			if(tbl == null) {
				tbl = _repo.GetTable(); // this will create a new empty table everytime, so only do it if needed
			}
			// Every constructed object starts as new, so Save inserts unless Load, Add or SetIsNew
			// has changed the flag.
			_isNew = true;
		}

		public ShippingMethod() {
			_db = ZenvaLixDB.Instance;
			Init();
		}

		public IList<IColumn> Columns {
			get {
				// Returns all schema columns of the shared table, not only the dirty ones.
				return tbl.Columns;
			}
		}
		
		public ShippingMethod(Expression<Func<ShippingMethod, bool>> expression)
			: this() {
			// Chains to the parameterless constructor so that _repo exists before Load runs;
			// _isLoaded reports whether any row matched the expression.
			_isLoaded = _repo.Load(this, expression);
		}

		
		/// <summary>
        /// Gets the default repository for ShippingMethod. If a non-empty connection string [or connection string name], the repo will be set with the connection string name (dataprovider will be assigned from config)
        /// </summary>
		internal static IRepository<ZenvaLix.Entities.ShippingMethod> GetRepo(string connectionString, string providerName) {
			// Every static data access in this class passes through this call before a repository
			// is created.
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;

            // An empty connection string uses a new default database object, while the instance
            // constructor takes the shared Instance.
            if(String.IsNullOrEmpty(connectionString))
                db = new ZenvaLixDB();
            else
                db = new ZenvaLixDB(connectionString, providerName);
            IRepository<ZenvaLix.Entities.ShippingMethod> _repo;
            // Test mode returns the shared static test repository, so static queries and test-mode
            // instances see the same items.
            if (db.TestMode) {
				SetTestRepo();
				_repo = _testRepo;
			} else {
				_repo = new SubSonicRepository<ShippingMethod>(db);
			}
			return _repo;
		}
		/// <summary>
		/// Same logic as the two-argument overload when given an empty connection string.
		/// </summary>
		internal static IRepository<ZenvaLix.Entities.ShippingMethod> GetRepo() {
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;

            db = new ZenvaLixDB();
            IRepository<ZenvaLix.Entities.ShippingMethod> _repo;
            if (db.TestMode) {
				SetTestRepo();
				_repo = _testRepo;
			} else {
				_repo = new SubSonicRepository<ShippingMethod>(db);
			}
			return _repo;
		}
		public static ShippingMethod SingleOrDefault(Expression<Func<ShippingMethod, bool>> expression) {

            // Only the first result is returned and marked loaded, and further matches are
            // ignored; this differs from LINQ's SingleOrDefault, which throws on several. Null
            // means no match.
            var _repo = GetRepo();
			var results = _repo.Find(expression);
			ShippingMethod single = null;
			if (results.Count() > 0) {
				single = results.ToList()[0];
				single.SetIsLoaded(true);
			}
			return single;
		}

        public static ShippingMethod SingleOrDefault(Expression<Func<ShippingMethod, bool>> expression, string connectionString, string providerName) {

            // Same as the overload above, but against the given connection.
            var _repo = GetRepo(connectionString, providerName);
            var results = _repo.Find(expression);
            ShippingMethod single = null;
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
		public static bool Exists(Expression<Func<ShippingMethod, bool>> expression,string connectionString, string providerName){
            // Any is applied directly to the queryable from All, so no rows are copied into a list
            // here.
            return All(connectionString, providerName).Any(expression);
        }
		public static bool Exists(Expression<Func<ShippingMethod, bool>> expression) {
            return All().Any(expression);
        }
		public static IList<ShippingMethod> Find(Expression<Func<ShippingMethod, bool>> expression) {
            var _repo = GetRepo();
            // ToList runs the query at once; an empty list, not null, means no match.
            return _repo.Find(expression).ToList();
        }
		public static IList<ShippingMethod> Find(Expression<Func<ShippingMethod, bool>> expression, string connectionString, string providerName) {
            var _repo = GetRepo(connectionString, providerName);
            return _repo.Find(expression).ToList();
        }
		public static IQueryable<ShippingMethod> All(string connectionString, string providerName) {
            // Returns a deferred query, so nothing is read until it is enumerated.
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<ShippingMethod> All() {
            return GetRepo().GetAll();
        }

		/// <summary>
		/// The paging overloads only pass sortBy, page index and page size through to the
		/// repository's GetPaged.
		/// </summary>
		public static PagedList<ShippingMethod> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
		public static PagedList<ShippingMethod> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
			}
		public static  PagedList<ShippingMethod> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
		public static PagedList<ShippingMethod> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
		
        #region Foreign Keys

        /// <summary>
        /// Each foreign-key property builds a repository and returns an unexecuted query filtered
        /// by this object's current field value, so reading it again after the key changes gives a
        /// different result. PaymentMethods follows PaymentMethodId; the other properties follow
        /// ShippingMethodId.
        /// </summary>
        public IQueryable<PaymentMethod> PaymentMethods{ 
			get{
				var rColl = PaymentMethod.GetRepo();
                return rColl.GetAll().Where(items => items.PaymentMethodId == _PaymentMethodId);
			}
		}

        public IQueryable<Shipment> Shipments{ 
			get{
				var rColl = Shipment.GetRepo();
                return rColl.GetAll().Where(items => items.ShippingMethodId == _ShippingMethodId);
			}
		}

        public IQueryable<ProductCatalogGroupShippingMethodMap> ProductCatalogGroupShippingMethodMaps{ 
			get{
				var rColl = ProductCatalogGroupShippingMethodMap.GetRepo();
                return rColl.GetAll().Where(items => items.ShippingMethodId == _ShippingMethodId);
			}
		}

        public IQueryable<ShippingMethodCountry> ShippingMethodCountries{ 
			get{
				var rColl = ShippingMethodCountry.GetRepo();
                return rColl.GetAll().Where(items => items.ShippingMethodId == _ShippingMethodId);
			}
		}

        public IQueryable<ShippingMethodDescription> ShippingMethodDescriptions{ 
			get{
				var rColl = ShippingMethodDescription.GetRepo();
                return rColl.GetAll().Where(items => items.ShippingMethodId == _ShippingMethodId);
			}
		}

        public IQueryable<ShippingMethodPaymentMethod> ShippingMethodPaymentMethods{ 
			get{
				var rColl = ShippingMethodPaymentMethod.GetRepo();
                return rColl.GetAll().Where(items => items.ShippingMethodId == _ShippingMethodId);
			}
		}

        public IQueryable<ShippingMethodPrice> ShippingMethodPrices{ 
			get{
				var rColl = ShippingMethodPrice.GetRepo();
                return rColl.GetAll().Where(items => items.ShippingMethodId == _ShippingMethodId);
			}
		}

        #endregion

        
		#region Columns

		int _ShippingMethodId;
		public int ShippingMethodId {
			get {
				return _ShippingMethodId;
			}
			set {
				// Each column setter stores the value, looks up the schema column by name in tbl
				// (filled by Init) and records it as dirty only once.
				_ShippingMethodId = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name == "ShippingMethodId");
				if(col!=null && _dirtyColumns.Any(x=>x.Name == col.Name) == false) _dirtyColumns.Add(col);
			}
		}
	  
		string _Name;
		public string Name {
			get {
				return _Name;
			}
			set {
				_Name = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name == "Name");
				if(col!=null && _dirtyColumns.Any(x=>x.Name == col.Name) == false) _dirtyColumns.Add(col);
			}
		}
	  
		int? _ImageMediaId;
		public int? ImageMediaId {
			get {
				return _ImageMediaId;
			}
			set {
				_ImageMediaId = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name == "ImageMediaId");
				if(col!=null && _dirtyColumns.Any(x=>x.Name == col.Name) == false) _dirtyColumns.Add(col);
			}
		}
	  
		int? _PaymentMethodId;
		public int? PaymentMethodId {
			get {
				return _PaymentMethodId;
			}
			set {
				_PaymentMethodId = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name == "PaymentMethodId");
				if(col!=null && _dirtyColumns.Any(x=>x.Name == col.Name) == false) _dirtyColumns.Add(col);
			}
		}
	  
		string _ServiceName;
		public string ServiceName {
			get {
				return _ServiceName;
			}
			set {
				_ServiceName = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name == "ServiceName");
				if(col!=null && _dirtyColumns.Any(x=>x.Name == col.Name) == false) _dirtyColumns.Add(col);
			}
		}
	  
		bool _Deleted;
		public bool Deleted {
			get {
				return _Deleted;
			}
			set {
				_Deleted = value;
				var col = tbl.Columns.SingleOrDefault(x=>x.Name == "Deleted");
				if(col!=null && _dirtyColumns.Any(x=>x.Name == col.Name) == false) _dirtyColumns.Add(col);
			}
		}
	   
		#endregion

        
        #region Methods
        #region Querying
		
		public DbCommand GetUpdateCommand() {
    		// In test mode an empty command from the provider is returned instead of one built
    		// from the object.
    		if(TestMode) return _db.DataProvider.CreateCommand();
			return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
		}
		
		public DbCommand GetInsertCommand() {
    		if(TestMode) return _db.DataProvider.CreateCommand();
			return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
		}
		
		public DbCommand GetDeleteCommand() {
    		if(TestMode) return _db.DataProvider.CreateCommand();
			return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
		}
#endregion
        
		#region Saving / Updating
        public void Update() {
            Update(_db.DataProvider);
        }

		public void Update(IDataProvider provider) {
			// Nothing is written while no column is dirty.
			if(_dirtyColumns.Count > 0){
				_repo.Update(this, provider);
			}
		}
		
		public void Add() {
            Add(_db.DataProvider);
        }
        
        public void Add(IDataProvider provider) {
            // The key the repository returns after the insert is written back into
            // ShippingMethodId; a null or DBNull result leaves the key unchanged.
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }

        public void Save() {
            Save(_db.DataProvider);
        }

        public void Save(IDataProvider provider) {
			if(_isNew) {
				Add(provider);
			}
			else{
				Update(provider);
			}
			// Cleared after both paths, so a second Save on the same object updates instead of
			// inserting again.
			_isNew = false;
        }
		#endregion

		#region deleting helpers

       
		/// <summary>
		/// Marks the record as "Deleted" and updates it in the database; the row itself is kept
		/// </summary>
		public void Delete(IDataProvider provider) {
            // Soft delete: the Deleted setter marks the column dirty, and the row is then updated
            // without checking for dirty columns. GetShippingMethodsForCountry leaves such a
            // method out afterwards.
            Deleted = true;
			_repo.Update(this, provider);
		}

		public void Delete() {
			Delete(_db.DataProvider);
		}

		public static void Delete(Expression<Func<ShippingMethod, bool>> expression) {
            var _repo = GetRepo();
            // Loads every matching row into memory, flags each as deleted and writes them back in
            // one repository call; an expression that matches nothing updates an empty list.
            var coll = _repo.GetAll().Where(expression).ToList();
            coll.ForEach(x=>x.Deleted = true);
            _repo.Update(coll);
        }
		
		/// <summary>
		/// The Destroy overloads remove rows through the repository instead of flagging them as
		/// deleted.
		/// </summary>
		public static void Destroy(Func<ShippingMethod, bool> expression) {
			var _repo = GetRepo();
			_repo.Delete(expression);
		}
		
		public static void Destroy(object key) {
            var _repo = GetRepo();
            _repo.Delete(key);
        }

		public static void Destroy(object key, IDataProvider provider) {
            var _repo = GetRepo();
            _repo.Delete(key, provider);
        }

        public void Destroy() {
            // Deletes by this object's current key through the repository chosen in Init.
            _repo.Delete(this.KeyValue());
        }
        #endregion
		#endregion

       
        #region Load / IDataReader
        public void Load(IDataReader rdr){
            Load(rdr,true);
        }
        
        public void Load(IDataReader rdr, bool closeReader){
        	// Only the first row of the reader is mapped. A reader with no rows leaves the object
        	// unloaded, with _isNew as it was.
        	if (rdr.Read()) {
				try {
					rdr.Load(this);
					_isNew = false;
					_isLoaded = true;
				} catch {
					// A mapping failure resets the loaded flag and rethrows, so the Dispose below
					// is not reached.
					_isLoaded = false;
					throw;
				}
			} else _isLoaded = false;
			
			if(closeReader) rdr.Dispose();
        }
		#endregion

        public string KeyName() {
            return "ShippingMethodId";
        }

        public object KeyValue() {
            return this.ShippingMethodId;
        }

        public void SetKeyValue(object value) {
            if(value != null && value != DBNull.Value) {
                var setter = this.GetType().GetProperty(this.KeyName());
                // The key is converted to int first, so a long value 42 returned from the insert
                // is stored as the int 42.
                object val = value.ChangeTypeTo<int>();
                // Setting through the property also marks ShippingMethodId as dirty.
                setter.SetValue(this, val, null);
            }
        }
		public override string ToString() {
			// A method with no name prints as an empty string rather than null.
			return this.Name ?? String.Empty;
		}

		public override bool Equals(object obj) {
            if(obj != null && obj.GetType() == typeof(ShippingMethod)) {
                ShippingMethod compare = (ShippingMethod)obj;
                // Two ShippingMethod objects are equal when their keys match: both with
                // ShippingMethodId 7 are equal even if their names differ, and two unsaved objects
                // with key 0 are equal too. Objects of any other type, including subclasses, fall
                // back to reference equality.
                return compare.KeyValue().Equals(this.KeyValue());
            }
            return base.Equals(obj);
        }

        public string DescriptorValue()  {
            return this.Name.ToString();
        }

        public string DescriptorColumn() {
            return "Name";
        }

        public static string GetKeyColumn() {
            return "ShippingMethodId";
        }

        public static string GetDescriptorColumn() {
            return "Name";
        }
    }
}
