/*
 * Maps one row of a table, with an integer key, a culture code, a display name and a parent field
 * id, to an object that can load, insert, update and delete itself through a SubSonic repository.
 * Each constructor picks a database object, and Init then picks either the shared test repository
 * or a live SubSonic repository. The static helpers build their own repository on every call
 * through GetRepo. Property setters record which columns changed, Update writes only when some are
 * recorded, and Save chooses Add or Update from the new flag. The table schema and the test
 * repository are static and shared by every instance.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using SubSonic;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Repository;
using System.Data;
using System.Data.Common;
using SubSonic.Query;

namespace ZenvaLix.Entities{
    public class ProductDefinitionFieldDescription : IActiveRecord
    {
    
	    #region Built-in testing
	    static IList<ProductDefinitionFieldDescription> TestItems;
	    /// <summary>
	    /// One test repository is shared by all instances and by GetRepo, so items added through
	    /// Setup are seen by every test-mode query until ResetTestRepo replaces it.
	    /// </summary>
	    static TestRepository<ProductDefinitionFieldDescription> _testRepo;
	    /// <summary>
	    /// Creates the test repository only on first use; later calls keep the existing one along
	    /// with its items.
	    /// </summary>
	    static void SetTestRepo(){
		    _testRepo = _testRepo ?? new TestRepository<ProductDefinitionFieldDescription>(new ZenvaLixDB());
	    }
        public void SetIsLoaded(bool isLoaded){
            _isLoaded=isLoaded;
        }
	    /// <summary>
	    /// Drops the shared test repository and builds a new one, so items from earlier Setup calls
	    /// are no longer seen.
	    /// </summary>
	    public static void ResetTestRepo(){
		    _testRepo=null;
		    SetTestRepo();
	    }
	    /// <summary>
	    /// Replaces the whole item list with the given list, so items from earlier Setup calls are
	    /// dropped.
	    /// </summary>
	    public static void Setup(List<ProductDefinitionFieldDescription> testlist){
		    SetTestRepo();
		    _testRepo._items=testlist;
	    }
	    public static void Setup(ProductDefinitionFieldDescription  item){
		    SetTestRepo();
		    _testRepo._items.Add(item);
	    }
	    /// <summary>
	    /// Adds the given count of blank records, each with key 0 and null strings; a count of zero
	    /// or less adds nothing.
	    /// </summary>
	    public static void Setup(int testItems){
		    SetTestRepo();
		    for(int i=0;i<testItems;i++){
			    ProductDefinitionFieldDescription item=new ProductDefinitionFieldDescription();
			    _testRepo._items.Add(item);
		    }
	    }
	    public bool TestMode=false;
	    #endregion
        IRepository<ProductDefinitionFieldDescription> _repo;

        public bool IsNew(){
           return _isNew;
        }
        public void SetIsNew(bool isNew){
            _isNew=isNew;
        }
        public bool IsLoaded(){
            return _isLoaded;
        }
        public bool IsDirty(){
            return _dirtyColumns.Count>0;
        }
        public List<IColumn> GetDirtyColumns(){
            return _dirtyColumns;
        }
        
         /// <summary>
         /// Filled from the first instance's repository and then reused by all instances, whatever
         /// database they use; the property setters look columns up here.
         /// </summary>
         static ITable tbl;
                    bool _isNew;
        bool _isLoaded=false;
        /// <summary>
        /// Holds the columns changed through the property setters, each at most once by name;
        /// IsDirty and Update both depend on whether it is empty.
        /// </summary>
        List<IColumn> _dirtyColumns;
        
    #region ctor
    public ProductDefinitionFieldDescription(){
            _db = ZenvaLixDB.Instance;
            Init();
        }
    
        ZenvaLixDB _db;private void Init()
        {
            // Test mode is on only when the connection string is exactly "test", ignoring case,
            // and it decides the repository chosen below.
            TestMode=_db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns=new List<IColumn>();
            
            
            if (TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonic.Repository.SubSonicRepository<ProductDefinitionFieldDescription>(_db);
            }
		    if(tbl==null){
		        tbl = _repo.GetTable();
            }
            // New objects count as unsaved, so Save inserts them until Add or Load clears the
            // flag.
            _isNew=true;
        }

        /// <summary>
        /// A null or empty connection string uses the shared database instance, the same as the
        /// parameterless constructor; otherwise both arguments are used.
        /// </summary>
        public ProductDefinitionFieldDescription(string connectionString, string providerName)
        {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        public IList<IColumn> Columns{
            get{
                return tbl.Columns;
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the repository exists before Load
        /// runs; IsLoaded then reports what Load returned.
        /// </summary>
        public ProductDefinitionFieldDescription(Expression<Func<ProductDefinitionFieldDescription, bool>> expression):this()
        {
            _isLoaded = _repo.Load(this,expression);
        }
	    /// <summary>
	    /// Builds a new database object on each call, so an empty connection string gives a default
	    /// one rather than the shared instance used by the constructors. Test mode here comes from
	    /// that object's TestMode, not from the string check in Init.
	    /// </summary>
	    internal static IRepository<ProductDefinitionFieldDescription> GetRepo(string connectionString, string providerName){
	         ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
		    ZenvaLixDB db;
		    if(String.IsNullOrEmpty(connectionString)){
			    db=new ZenvaLixDB();
		    }else{
			    db=new ZenvaLixDB(connectionString,providerName);
		    }
		    IRepository<ProductDefinitionFieldDescription> _repo;
		    if (db.TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            } else {
                _repo = new SubSonic.Repository.SubSonicRepository<ProductDefinitionFieldDescription>(db);
            }
		    return _repo;
	    }
	    internal static IRepository<ProductDefinitionFieldDescription> GetRepo(){
		    return GetRepo("","");
	    }
	    public static ProductDefinitionFieldDescription SingleOrDefault(Expression<Func<ProductDefinitionFieldDescription, bool>> expression){
            ProductDefinitionFieldDescription single;
            
            IRepository<ProductDefinitionFieldDescription> _repo = GetRepo();
            IQueryable<ProductDefinitionFieldDescription> results = _repo.Find(expression);
            // Count and ToList each evaluate the query, so the query runs twice; when several rows
            // match, only the first is returned, and no match gives null.
            single=results.Count()>0 ? results.ToList()[0] : null;
            if (single != null) {
                // Marking the result loaded and not new makes a later Save update the row instead
                // of inserting it again.
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
	    }
	    public static ProductDefinitionFieldDescription SingleOrDefault(Expression<Func<ProductDefinitionFieldDescription, bool>> expression,string connectionString, string providerName){
		    ProductDefinitionFieldDescription single;
            
		    IRepository<ProductDefinitionFieldDescription> _repo = GetRepo(connectionString, providerName);
		    IQueryable<ProductDefinitionFieldDescription> results = _repo.Find(expression);
		    single=results.Count()>0 ? results.ToList()[0] : null;
		    if (single != null) {
			    single.SetIsLoaded(true);
			    single.SetIsNew(false);
		    }
		    return single;
	    }

        public static bool Exists(Expression<Func<ProductDefinitionFieldDescription, bool>> expression, string connectionString, string providerName) {

            // Tests the predicate against All for the same connection, giving false when no row
            // matches or there are no rows.
            return (All(connectionString, providerName).Any(expression));
        }
        public static bool Exists(Expression<Func<ProductDefinitionFieldDescription, bool>> expression) {

            return (All().Any(expression));
        }

        public static IList<ProductDefinitionFieldDescription> Find(Expression<Func<ProductDefinitionFieldDescription, bool>> expression){
            IRepository<ProductDefinitionFieldDescription> _repo = GetRepo();
            return _repo.Find(expression).ToList();
        }

        public static IList<ProductDefinitionFieldDescription> Find(Expression<Func<ProductDefinitionFieldDescription, bool>> expression,string connectionString, string providerName){
            IRepository<ProductDefinitionFieldDescription> _repo = GetRepo(connectionString, providerName);
            return _repo.Find(expression).ToList();
        }

        public static IQueryable<ProductDefinitionFieldDescription> All(string connectionString, string providerName){
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<ProductDefinitionFieldDescription> All(){
            return GetRepo().GetAll();
        }
        /// <summary>
        /// Every GetPaged overload hands its arguments unchanged to the repository, on the default
        /// connection or the given one.
        /// </summary>
        public static PagedList<ProductDefinitionFieldDescription> GetPaged(string sortBy, int pageIndex, int pageSize,string connectionString, string providerName){
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<ProductDefinitionFieldDescription> GetPaged(string sortBy, int pageIndex, int pageSize){
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        public static PagedList<ProductDefinitionFieldDescription> GetPaged(int pageIndex, int pageSize,string connectionString, string providerName){
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        public static PagedList<ProductDefinitionFieldDescription> GetPaged(int pageIndex, int pageSize){
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

        #endregion
        
        /// <summary>
        /// SetKeyValue looks up a property by this name through reflection, so the name must match
        /// the key property exactly.
        /// </summary>
        public string KeyName(){
           return "ProductDefinitionFieldDescriptionId";
        }

        public object KeyValue()
        {
            return this.ProductDefinitionFieldDescriptionId;
        }
        
        /// <summary>
        /// Null and DBNull leave the key unchanged; any other value is converted to int first, so a
        /// long 42 returned by an insert becomes the int 42.
        /// </summary>
        public void SetKeyValue(object value){
            if (value != null && value != DBNull.Value) {
                object setValue = value.ChangeTypeTo<int>();
                this.GetType().GetProperty(KeyName()).SetValue(this, setValue, null);
            }
        }
                    
        public override string ToString()
        {
            // Gives an empty string when CultureCode is null; DescriptorValue still throws then.
            return this.CultureCode ?? String.Empty;
        }

        public override bool Equals(object obj)
        {
            // Only objects of exactly this type compare by key, so two unsaved records that both
            // have key 0 count as equal. Subclasses and other types fall back to the base
            // comparison.
            if(obj != null && obj.GetType() == typeof(ProductDefinitionFieldDescription))
            {
                ProductDefinitionFieldDescription compare=(ProductDefinitionFieldDescription)obj;
                return object.Equals(compare.KeyValue(), this.KeyValue());
            }else{
                return base.Equals(obj);
            }
        }

        public string DescriptorValue()
        {
            return this.CultureCode.ToString();
        }

        public string DescriptorColumn(){
            return "CultureCode";
        }
        public static string GetKeyColumn()
        {
            return "ProductDefinitionFieldDescriptionId";
        }
        public static string GetDescriptorColumn()
        {
            return "CultureCode";
        }
        public IQueryable<ProductDefinitionField> ProductDefinitionFields{
            get{
                SubSonic.Repository.IRepository<ProductDefinitionField> repo=ProductDefinitionField.GetRepo();
                // Each read builds a new query over ProductDefinitionField, filtered by this
                // record's ProductDefinitionFieldId. The query uses that type's default
                // repository, not this instance's database.
                return repo.GetAll().Where(items=>items.ProductDefinitionFieldId == _ProductDefinitionFieldId);
            }
        }	
        int _ProductDefinitionFieldDescriptionId;
          
        public int ProductDefinitionFieldDescriptionId 
	    {
		    get
		    {
			    return this._ProductDefinitionFieldDescriptionId;
		    }
            // Every setter follows the same pattern: store the value, then add the matching schema
            // column to the dirty list if it is not already there. Assigning an unchanged value
            // still marks the column dirty, and a name not found in the schema is not tracked.
            set {
			    this._ProductDefinitionFieldDescriptionId = value; 
			    SubSonic.Schema.IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name=="ProductDefinitionFieldDescriptionId");
			    if(col!=null){
			        if(!_dirtyColumns.Any(x=>x.Name==col.Name)){
				        _dirtyColumns.Add(col);
			        }
		        }
		    }
	    }
                string _CultureCode;
          
        public string CultureCode 
	    {
		    get
		    {
			    return this._CultureCode;
		    }
            set {
			    this._CultureCode = value; 
			    SubSonic.Schema.IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name=="CultureCode");
			    if(col!=null){
			        if(!_dirtyColumns.Any(x=>x.Name==col.Name)){
				        _dirtyColumns.Add(col);
			        }
		        }
		    }
	    }
                string _DisplayName;
          
        public string DisplayName 
	    {
		    get
		    {
			    return this._DisplayName;
		    }
            set {
			    this._DisplayName = value; 
			    SubSonic.Schema.IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name=="DisplayName");
			    if(col!=null){
			        if(!_dirtyColumns.Any(x=>x.Name==col.Name)){
				        _dirtyColumns.Add(col);
			        }
		        }
		    }
	    }
                int _ProductDefinitionFieldId;
          
        public int ProductDefinitionFieldId 
	    {
		    get
		    {
			    return this._ProductDefinitionFieldId;
		    }
            set {
			    this._ProductDefinitionFieldId = value; 
			    SubSonic.Schema.IColumn col=tbl.Columns.SingleOrDefault(x=>x.Name=="ProductDefinitionFieldId");
			    if(col!=null){
			        if(!_dirtyColumns.Any(x=>x.Name==col.Name)){
				        _dirtyColumns.Add(col);
			        }
		        }
		    }
	    }

     /// <summary>
     /// In test mode the command is a blank one created by the provider, so nothing in it comes
     /// from the current values.
     /// </summary>
     public DbCommand GetUpdateCommand() {
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            } else {
                return this.ToUpdateQuery<ProductDefinitionFieldDescription>(_db.Provider).GetCommand().ToDbCommand();
            }
        }

        public DbCommand GetInsertCommand() {
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            } else {
                return this.ToInsertQuery<ProductDefinitionFieldDescription>(_db.Provider).GetCommand().ToDbCommand();
            }
        }
        public DbCommand GetDeleteCommand(){
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            } else {
                return this.ToDeleteQuery<ProductDefinitionFieldDescription>(_db.Provider).GetCommand().ToDbCommand();
            }
        }

     #region Saving/Updating Methods
     
        public void Update()
        {
            Update(_db.DataProvider);
        }
        public void Update(IDataProvider provider)
        {
            // Nothing is sent while the dirty list is empty.
            if (_dirtyColumns.Count>0) {
                _repo.Update(this, provider);
            }
        }
        public void Add()
        {
            Add(_db.DataProvider);
        }
        public void Add(IDataProvider provider) {
            // The repository's return value is passed to SetKeyValue, which converts it and stores
            // it as the key, so KeyValue reflects the inserted row afterwards.
            SetKeyValue(_repo.Add(this,provider));
            _isNew = false;
        }
         public void Save()
        {
          Save(_db.DataProvider);
        }
        public void Save(IDataProvider provider) {
            if (_isNew) {
                Add(provider);
            } else {
                Update(provider);
            }
            // Cleared after either branch, so a second Save on the same object takes the Update
            // path instead of inserting again.
            _isNew = false;
        }
        public void Delete(IDataProvider provider){
            // Removes the row by the current key value through this instance's repository.
            _repo.Delete(KeyValue());
        }
         public void Delete(){
	         this.Delete(_db.DataProvider);
        }
	    /// <summary>
	    /// Deletes every row that matches the expression in one call, through the default
	    /// repository.
	    /// </summary>
	    public static void Delete(Expression<Func<ProductDefinitionFieldDescription,bool>> expression){
		    IRepository<ProductDefinitionFieldDescription> _repo=GetRepo();
		    _repo.DeleteMany(expression);
	    }
        
        
	    #endregion
        
    #region IActiveRecord Members
    public void Load(IDataReader rdr)
    {
        Load(rdr, true);
    }
	
    /// <summary>
    /// Reads at most one row; an empty reader leaves the object unloaded and its new flag
    /// unchanged.
    /// </summary>
    public void Load(IDataReader rdr, bool closeReader) {
        if (rdr.Read()) {
            try{
                SubSonic.Extensions.Database.Load<ProductDefinitionFieldDescription>(rdr, this);
                _isNew = false;
                _isLoaded = true;
            }catch{
                _isLoaded=false;
                throw;
            }
        } else {
            _isLoaded = false;
        }
        // Passing false for closeReader lets the caller keep reading further rows from the same
        // reader.
        if (closeReader)
            rdr.Dispose();
    }
    #endregion
    }
}
