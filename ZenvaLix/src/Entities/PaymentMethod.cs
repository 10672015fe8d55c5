/*
 * Maps one row of the PaymentMethod table onto an active-record object built on SubSonic. Static
 * methods such as Find, All, GetPaged, Delete and Destroy build a repository through GetRepo on
 * each call. Instances get their repository once in Init and share one static table schema.
 * Property setters record changed columns in a dirty list, which Update checks before writing.
 * Add, Update and Save stamp ModifiedOn and ModifiedBy, Delete only flags a row, and Destroy
 * removes it. The helper methods query the related tables by this record's key and build payment
 * service objects from configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Data;
using System.Data.Common;
using SubSonic.Query;
using SubSonic.Repository;
using SubSonic.Extensions;
using System.Configuration;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenvaLix.Entities{
    /// <summary>
    /// Table: PaymentMethod
    /// Primary Key: PaymentMethodId
    /// </summary>

    public class PaymentMethod: IActiveRecord {
    
        #region Built-in testing
        static IList<PaymentMethod> TestItems;
        /// <summary>
        /// Shared by every instance and by GetRepo while in test mode, so items added through Setup
        /// are seen by every test-mode caller until ResetTestRepo replaces it.
        /// </summary>
        static TestRepository<PaymentMethod> _testRepo;
        /// <summary>
        /// Set by Init from the connection string and read by the Get*Command methods; changing it
        /// afterwards does not swap the repository already chosen in Init.
        /// </summary>
        public bool TestMode = false;

        public void SetIsLoaded(bool isLoaded){
            _isLoaded=isLoaded;
        }

        static void SetTestRepo(){
            // Creates the repository only when none exists, so repeated Setup calls keep adding to
            // the same item list.
            _testRepo=_testRepo ?? new TestRepository<PaymentMethod>(new ZenvaLixDB());
        }
        public static void ResetTestRepo()
        {
            // Clearing the field first makes SetTestRepo build a fresh repository with no items,
            // instead of reusing the old one.
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(List<PaymentMethod> testlist){
            SetTestRepo();
            // Replaces the whole item list with the caller's list; earlier Setup items are
            // dropped.
            _testRepo._items=testlist;
        }

        public static void Setup(PaymentMethod item) {
            SetTestRepo();
            // Appends one item to whatever list the test repository already holds.
            _testRepo._items.Add(item);
        }

        public static void Setup(int testItems){
            SetTestRepo();
            // Adds testItems blank records, each built by the parameterless constructor; zero or a
            // negative count adds nothing.
            for(int i=0;i<testItems;i++){
                var item=new PaymentMethod();
                _testRepo._items.Add(item);
            }
        }

        #endregion        

        IRepository<PaymentMethod> _repo;
        /// <summary>
        /// Static, so the first instance to run Init fixes the schema for all later instances,
        /// whatever their connection string or test mode.
        /// </summary>
        static ITable tbl;        
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Holds each changed column at most once; IsDirty and the Update guards read its count.
        /// </summary>
        List<IColumn> _dirtyColumns;
        ZenvaLixDB _db;
        public PaymentMethod(string connectionString, string providerName) {
            // An empty or null connection string reuses the shared ZenvaLixDB.Instance, while any
            // other value opens a separate database object with the given provider.
            _db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init() {
            // Test mode is chosen only when the provider's connection string is the word test,
            // compared without regard to case.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();

            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<PaymentMethod>(_db);
            }

            // The schema is loaded only once; it must be set before any property setter runs,
            // because the setters look up columns in tbl.
            if (tbl == null) {
                tbl = _repo.GetTable();
            }
            // Each new object starts as new, so Save inserts it unless Load or SetIsNew has
            // changed this flag.
            _isNew=true;
        }

        public PaymentMethod() {
            _db = ZenvaLixDB.Instance;
            Init();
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
        /// True after any property setter has run for a column in the schema, even when the value
        /// set was unchanged.
        /// </summary>
        public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }

        public IList<IColumn> Columns { get { return tbl.Columns; } }
        public PaymentMethod(Expression<Func<PaymentMethod, bool>> expression) : this() {
			// Runs the parameterless constructor first so _repo and tbl exist, then records
			// whether the repository loaded a row matching the expression.
			_isLoaded = _repo.Load(this, expression);
		}

        internal static IRepository<PaymentMethod> GetRepo(string connectionString, string providerName) {
            // Runs before every repository is built here, so each static query, paged read and
            // static delete or destroy goes through it.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            
            // An empty connection string creates a new default ZenvaLixDB here, unlike the
            // instance constructor, which reuses ZenvaLixDB.Instance.
            var db = string.IsNullOrEmpty(connectionString)
              ? new ZenvaLixDB()
              : new ZenvaLixDB(connectionString, providerName);

            IRepository<PaymentMethod> _repo;

            // Uses the database object's own TestMode property rather than the connection string
            // check in Init.
            if (db.TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonicRepository<PaymentMethod>(db);
            }
            return _repo;
        }

        internal static IRepository<PaymentMethod> GetRepo() {
            // Empty strings select the default database in the overload above.
            return GetRepo("","");
        }

        public static PaymentMethod SingleOrDefault(Expression<Func<PaymentMethod, bool>> expression){
            var repo=GetRepo();
            var results=repo.Find(expression);
            PaymentMethod single=null;
            // Takes the first match without checking that it is unique; with two matching rows,
            // the one listed first is returned and the other is ignored. No match returns null.
            if(results.Count()>0){
                single=results.ToList()[0];
                single.SetIsLoaded(true);
            }  
            return single;                    
        }

        public static PaymentMethod SingleOrDefault(Expression<Func<PaymentMethod, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            PaymentMethod single = null;
            if (results.Count() > 0) {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }

        public static bool Exists(Expression<Func<PaymentMethod, bool>> expression, string connectionString, string providerName){
            // Builds a query over the whole table and applies the predicate through Any.
            return All(connectionString, providerName).Any(expression);
        }

        public static bool Exists(Expression<Func<PaymentMethod, bool>> expression){
            return All().Any(expression);
        }

        public static IList<PaymentMethod> Find(Expression<Func<PaymentMethod, bool>> expression) {
            IRepository<PaymentMethod> repo = GetRepo();
            return repo.Find(expression).ToList();
        }

        public static IList<PaymentMethod> Find(Expression<Func<PaymentMethod, bool>> expression, string connectionString, string providerName) {
            IRepository<PaymentMethod> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }

        public static IQueryable<PaymentMethod> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<PaymentMethod> All() {
            return GetRepo().GetAll();
        }

        public static PagedList<PaymentMethod> GetPaged(string sortBy,int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(sortBy,pageIndex, pageSize);
        }

        public static PagedList<PaymentMethod> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy,pageIndex, pageSize);
        }

        public static PagedList<PaymentMethod> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }

        public static PagedList<PaymentMethod> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        public string KeyName(){
            return "PaymentMethodId";
        }

        public object KeyValue(){
            return PaymentMethodId;
        }

        public void SetKeyValue(object value){
	        // Null and DBNull leave the key unchanged, so a repository Add that returns no key
	        // keeps the current value.
	        if(value != null && value!=DBNull.Value){
                var settable = value.ChangeTypeTo<int>();
                // Sets the key through reflection on the property named by KeyName, so the
                // PaymentMethodId setter runs and the key column is marked dirty.
                this.GetType().GetProperty(this.KeyName()).SetValue(this, settable, null);
            } 
        }

        public override string ToString() {
            // A null Name gives an empty string rather than null.
            return Name ?? string.Empty;
        }

        public override bool Equals(object obj) {
            // Only objects of exactly this type are compared by key; any other type falls back to
            // reference equality.
            if(obj != null && obj.GetType() == typeof(PaymentMethod)) {
                var compare = (PaymentMethod)obj;
                // Compares the boxed integer keys, so two unsaved records that both still have key
                // 0 count as equal.
                return compare.KeyValue().Equals(this.KeyValue());
            } else {
                return base.Equals(obj);
            }   
        }

        public string DescriptorValue() {
            // Name must be set; a null Name makes this call throw.
            return Name.ToString();
        }

        public string DescriptorColumn() {
            return "Name";
        }
        public static string GetKeyColumn(){
            return "PaymentMethodId";
        }
        public static string GetDescriptorColumn() {
            return "Name";
        }
        #region Foreign Keys
        /// <summary>
        /// Returns a Payment ActiveRecord from the Payments table
        /// - If you are using TestMode, you must have called Payment.Setup(500) in the test Init for this to work.
        /// </summary>
        public IQueryable<Payment> Payments{
	       get {
            var repo=Payment.GetRepo();
            // The filter captures this object and reads its key when the query runs, so the same
            // pattern in the properties below follows later key changes.
            return repo.GetAll().Where(items=>items.PaymentMethodId==this._PaymentMethodId);
            }
        }

        /// <summary>
        /// Returns a PaymentMethodCountry ActiveRecord from the PaymentMethodCountry table
        /// - If you are using TestMode, you must have called PaymentMethodCountry.Setup(500) in the test Init for this to work.
        /// </summary>
        public IQueryable<PaymentMethodCountry> PaymentMethodCountries{
	       get {
            var repo=PaymentMethodCountry.GetRepo();
            return repo.GetAll().Where(items=>items.PaymentMethodId==this._PaymentMethodId);
            }
        }

        /// <summary>
        /// Returns a PaymentMethodDescription ActiveRecord from the PaymentMethodDescription table
        /// - If you are using TestMode, you must have called PaymentMethodDescription.Setup(500) in the test Init for this to work.
        /// </summary>
        public IQueryable<PaymentMethodDescription> PaymentMethodDescriptions{
	       get {
            var repo=PaymentMethodDescription.GetRepo();
            return repo.GetAll().Where(items=>items.PaymentMethodId==this._PaymentMethodId);
            }
        }

        /// <summary>
        /// Returns a PaymentMethodFee ActiveRecord from the PaymentMethodFee table
        /// - If you are using TestMode, you must have called PaymentMethodFee.Setup(500) in the test Init for this to work.
        /// </summary>
        public IQueryable<PaymentMethodFee> PaymentMethodFees{
	       get {
            var repo=PaymentMethodFee.GetRepo();
            return repo.GetAll().Where(items=>items.PaymentMethodId==this._PaymentMethodId);
            }
        }

        /// <summary>
        /// Returns a ProductCatalogGroupPaymentMethodMap ActiveRecord from the ProductCatalogGroupPaymentMethodMap table
        /// - If you are using TestMode, you must have called ProductCatalogGroupPaymentMethodMap.Setup(500) in the test Init for this to work.
        /// </summary>
        public IQueryable<ProductCatalogGroupPaymentMethodMap> ProductCatalogGroupPaymentMethodMaps{
	       get {
            var repo=ProductCatalogGroupPaymentMethodMap.GetRepo();
            return repo.GetAll().Where(items=>items.PaymentMethodId==this._PaymentMethodId);
            }
        }

        /// <summary>
        /// Returns a ShippingMethod ActiveRecord from the ShippingMethod table
        /// - If you are using TestMode, you must have called ShippingMethod.Setup(500) in the test Init for this to work.
        /// </summary>
        public IQueryable<ShippingMethod> ShippingMethods{
	       get {
            var repo=ShippingMethod.GetRepo();
            return repo.GetAll().Where(items=>items.PaymentMethodId==this._PaymentMethodId);
            }
        }

        /// <summary>
        /// Returns a ShippingMethodPaymentMethod ActiveRecord from the ShippingMethodPaymentMethod table
        /// - If you are using TestMode, you must have called ShippingMethodPaymentMethod.Setup(500) in the test Init for this to work.
        /// </summary>
        public IQueryable<ShippingMethodPaymentMethod> ShippingMethodPaymentMethods{
	       get {
            var repo=ShippingMethodPaymentMethod.GetRepo();
            return repo.GetAll().Where(items=>items.PaymentMethodId==this._PaymentMethodId);
            }
        }
        #endregion           
        #region Props

        int _PaymentMethodId;
        string _Name;
        decimal _FeePercent;
        int? _ImageMediaId;
        string _PaymentMethodServiceName;
        bool _Enabled;
        bool _Deleted;
        DateTime _ModifiedOn;
        string _ModifiedBy;
        string _Pipeline;

        [XmlAttribute("PaymentMethodId")]
        [Bindable(true)]
        public int PaymentMethodId{
	        get{
		        return this._PaymentMethodId;
	        }
	        set{
		        this._PaymentMethodId=value;		        
                // Each setter finds its column in the shared schema by name and adds it to the
                // dirty list once; a column missing from the schema is not tracked.
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="PaymentMethodId");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }
        [XmlAttribute("Name")]
        [Bindable(true)]
        public string Name{
	        get{
		        return this._Name;
	        }
	        set{
		        this._Name=value;		        
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="Name");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }
        [XmlAttribute("FeePercent")]
        [Bindable(true)]
        public decimal FeePercent{
	        get{
		        return this._FeePercent;
	        }
	        set{
		        this._FeePercent=value;		        
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="FeePercent");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }
        [XmlAttribute("ImageMediaId")]
        [Bindable(true)]
        public int? ImageMediaId{
	        get{
		        return this._ImageMediaId;
	        }
	        set{
		        this._ImageMediaId=value;		        
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="ImageMediaId");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }
        [XmlAttribute("PaymentMethodServiceName")]
        [Bindable(true)]
        public string PaymentMethodServiceName{
	        get{
		        return this._PaymentMethodServiceName;
	        }
	        set{
		        this._PaymentMethodServiceName=value;		        
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="PaymentMethodServiceName");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }
        [XmlAttribute("Enabled")]
        [Bindable(true)]
        public bool Enabled{
	        get{
		        return this._Enabled;
	        }
	        set{
		        this._Enabled=value;		        
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="Enabled");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }
        [XmlAttribute("Deleted")]
        [Bindable(true)]
        public bool Deleted{
	        get{
		        return this._Deleted;
	        }
	        set{
		        this._Deleted=value;		        
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="Deleted");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }
        [XmlAttribute("ModifiedOn")]
        [Bindable(true)]
        public DateTime ModifiedOn{
	        get{
		        return this._ModifiedOn;
	        }
	        set{
		        this._ModifiedOn=value;		        
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="ModifiedOn");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }
        [XmlAttribute("ModifiedBy")]
        [Bindable(true)]
        public string ModifiedBy{
	        get{
		        return this._ModifiedBy;
	        }
	        set{
		        this._ModifiedBy=value;		        
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="ModifiedBy");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }
        [XmlAttribute("Pipeline")]
        [Bindable(true)]
        public string Pipeline{
	        get{
		        return this._Pipeline;
	        }
	        set{
		        this._Pipeline=value;		        
                var col=tbl.Columns.SingleOrDefault(x=>x.Name=="Pipeline");
                if(col != null){
                    if(!_dirtyColumns.Any(x=>x.Name==col.Name))
                        _dirtyColumns.Add(col);
                }
	        }
        }

        #endregion

        public DbCommand GetUpdateCommand(){
            // The check ignores case; when ModifiedOn was not set by the caller, it is stamped
            // with the local time, which also marks it dirty.
            if(!_dirtyColumns.Any(x=>x.Name.ToLower()=="modifiedon")){
                this.ModifiedOn=DateTime.Now;
            }

            // In test mode an empty command from the provider is returned instead of SQL built
            // from the dirty columns.
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }else{
                return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
            }
        }
        public DbCommand GetInsertCommand(){
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }else{
                return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
            }
		
        }
        public DbCommand GetDeleteCommand(){
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }else{
                return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
            }
		
        }

        public void Update(){
            this.Update(_db.DataProvider);
        }

        public void Update(IDataProvider provider){
            // Setting ModifiedBy and ModifiedOn marks both columns dirty whenever the schema has
            // them, so the check below then always passes and the row is written even if nothing
            // else changed.
            this.ModifiedBy=new ZenvaLix.Content.ContentService().GetCurrentUser().Name;
            this.ModifiedOn=DateTime.Now;
            // The write is skipped only when nothing is dirty, for example when the schema lacks
            // both audit columns and no other property was set.
            if(_dirtyColumns.Count>0){
                _repo.Update(this,provider);
            }
        }

        public void Add(){
            this.Add(_db.DataProvider);
        }


        public void Update(string username){
            this.Update(username, _db.DataProvider);
        }

        public void Update(string username, IDataProvider provider){
            this.ModifiedBy=username;
            this.ModifiedOn=DateTime.Now;
            if(_dirtyColumns.Count>0){
                _repo.Update(this,provider);
            }
        }

        public void Add(IDataProvider provider){
            this.ModifiedOn=DateTime.Now;
            this.ModifiedBy=new ZenvaLix.Content.ContentService().GetCurrentUser().Name;
            // The repository's Add result is taken as the new key; for example, a returned 42
            // becomes PaymentMethodId 42 through SetKeyValue.
            this.SetKeyValue(_repo.Add(this,provider));
            _isNew=false;
        }
        public void Save(){
            this.Save(_db.DataProvider);
        }
        public void Save(IDataProvider provider){
            // New records are inserted and others updated; either way the record counts as stored
            // afterwards.
            if(_isNew){this.Add(provider);}else{this.Update(provider);}
            _isNew=false;
        }
        public void Save(string username, IDataProvider provider){
            // The username is used only on update; an insert still takes ModifiedBy from the
            // current user in Add.
            if(_isNew){this.Add(provider);}else{this.Update(username, provider);}
            _isNew=false;
        }
        public void Delete(IDataProvider provider){
			// Flags the row as deleted and writes it through the repository, leaving the row in
			// the table; ModifiedOn and ModifiedBy are not stamped here.
			Deleted=true;
			this._repo.Update(this,provider);
		}
        public void Delete(){
           this.Delete(_db.DataProvider);
        }
        public static void Delete(Expression<Func<PaymentMethod,bool>> expression) {
            IRepository<PaymentMethod> repo = GetRepo();
            // Loads every matching row into memory, flags each one, and writes them back in a
            // single repository call; an empty match updates nothing.
            var items = repo.GetAll().Where(expression).ToList();
            items.ForEach(x => { x.Deleted = true; });
            repo.Update(items);
        }
        public static void Destroy(System.Func<PaymentMethod, bool> expression) {
			var repo=GetRepo();
			repo.Delete(expression);
        }
        public static void Destroy(object key) {
        	var repo=GetRepo();
			// Removes the row by key through the default repository, unlike Delete, which only
			// flags it.
			repo.Delete(key);
        }

        public static void Destroy(object key, IDataProvider provider) {
			var repo=GetRepo();
			// The repository still comes from the default connection; only the delete runs against
			// the given provider.
			repo.Delete(key, provider);
        }

        public void Destroy(){
	        // Uses this instance's repository and current key, so an unsaved record with key 0
	        // targets key 0.
	        _repo.Delete(this.KeyValue()); 
        }

        public void Load(IDataReader rdr){
            Load(rdr, true);
        }
        public void Load(IDataReader rdr, bool closeReader)
        {
            // Reads at most one row; with no row, _isLoaded becomes false and _isNew is unchanged.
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
                    // The exception is rethrown before the dispose step below, so in that case the
                    // reader stays open for the caller to handle.
                    _isLoaded = false;
                    throw;
                }
            }
            else
            {
                _isLoaded = false;
            }            

            // Passing false lets the caller reuse the reader, for example to load more records
            // from later rows.
            if(closeReader)
                rdr.Dispose();
        }        
        public PaymentMethodDescription GetDescription(string cultureCode) {
            // SingleOrDefault throws if more than one description has this culture code; none
            // gives null and uses the fallback below.
            var desc = PaymentMethodDescriptions.SingleOrDefault(x => x.CultureCode.Equals(cultureCode));
            //fall back if the desc is null
            if (desc == null) {
                // The fallback is an unsaved description carrying only this key and the culture
                // code; it is not stored here.
                desc = new PaymentMethodDescription() {PaymentMethodId = this.PaymentMethodId,CultureCode = cultureCode};
            }
            return desc;
        }
        public bool HasDescription(string cultureCode) {
            return PaymentMethodDescriptions.Any(x => x.CultureCode.Equals(cultureCode));
        }
        public PaymentMethodFee GetFeeForCurrency(Currency currency) {
            if(currency == null) {
                // A null currency is rejected before any query runs.
                throw new ArgumentNullException("currency");
            }

            // Same lookup as GetDescription: more than one fee for the currency throws, and none
            // gives an unsaved fee that carries this key and the currency id.
            PaymentMethodFee paymentMethodFee = PaymentMethodFees.SingleOrDefault(f => f.CurrencyId == currency.CurrencyId);

            if(paymentMethodFee == null) {
                paymentMethodFee = new PaymentMethodFee()
                                       {
                                           PaymentMethodId = PaymentMethodId,
                                           CurrencyId = currency.CurrencyId
                                       };
            }

            return paymentMethodFee;
        }

        public IList<ProductCatalogGroup> GetEligibleCatalogGroups() {
            // Inner join of all catalog groups with this method's map rows, dropping deleted
            // groups; a group mapped twice appears twice in the list.
            return (from g in ProductCatalogGroup.All()
                    join relation in ProductCatalogGroupPaymentMethodMaps on g.ProductCatalogGroupId equals relation.ProductCatalogGroupId
                    where g.Deleted == false
                    select g).ToList();
        }

        /// <summary>
        /// Same join pattern over countries; only countries with a PaymentMethodCountry row for
        /// this key and not flagged deleted are returned.
        /// </summary>
        public IList<Country> GetEligibleCountries() {
            return (from c in Country.All()
                    join relation in PaymentMethodCountries on c.CountryId equals relation.CountryId
                    where c.Deleted == false
                    select c).ToList();
        }


        /// <summary>
        /// A null name selects every configured service.
        /// </summary>
        public static IList<ZenvaLix.Transactions.Payments.IPaymentMethodService> GetPaymentMethodServices() {
            return GetPaymentMethodServices(null);
        }

        public static IList<ZenvaLix.Transactions.Payments.IPaymentMethodService> GetPaymentMethodServices(string name) {
            var configs = new List<ZenvaLix.Transactions.Payments.IPaymentMethodService>();

            foreach (ZenvaLix.Infrastructure.Configuration.PaymentMethodServiceElement paymentMethodService in ZenvaLix.Infrastructure.Configuration.CommerceConfiguration.Orders.PaymentMethodServices) {
                //We need to find the config from either a name in the input, OR we need to find all if the string is not set
                if (name == paymentMethodService.Name || name == null) {
                    // Creates a new instance on each call; a configured type that does not
                    // implement the service interface comes back as null from the cast.
                    var config = Activator.CreateInstance(paymentMethodService.Type) as ZenvaLix.Transactions.Payments.IPaymentMethodService;
                    if (config == null) {
                        // Stops on the first configured type that does not implement the
                        // interface; no list is returned.
                        throw new ConfigurationErrorsException(string.Format("Payment method service '{0}' does not implement interface '{1}'.", paymentMethodService.Name, typeof(ZenvaLix.Transactions.Payments.IPaymentMethodService).FullName));
                    }

                    // The name comes from configuration, so the same type configured under two
                    // names gives two instances with different names.
                    config.Name = paymentMethodService.Name;
                    configs.Add(config);
                }
            }

            return configs;
        }

        public ZenvaLix.Transactions.Payments.IPaymentMethodService GetPaymentMethodService() {
            // The name match is exact and case-sensitive; no match returns null. A null
            // PaymentMethodServiceName selects all services, so the first one configured is
            // returned.
            return GetPaymentMethodServices(this.PaymentMethodServiceName).FirstOrDefault();
        }
    }
}
