namespace ZenvaLix.Entities
{    
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Xml.Serialization;
    using System.Web.Security;
    using SubSonic;
    using SubSonic.Schema;
    using SubSonic.DataProviders;
    using SubSonic.Extensions;

    /// <summary>
    /// Active record for the CategoryDescription table.
    /// </summary>
    public class CategoryDescription : IActiveRecord 
    { 
        #region Fetching Mechanisms

        private static IList<CategoryDescription> TestItems;
        private static SubSonic.Repository.TestRepository<CategoryDescription> _testRepo;
        public bool TestMode = false;

        private SubSonic.Repository.IRepository<CategoryDescription> _repo;
        private static ITable tbl;

        public void SetIsLoaded(bool isLoaded)
        {
            this._isLoaded = isLoaded;
        }

        /// <summary>
        /// The test repository is created lazily and then shared by all instances and static calls
        /// until it is reset.
        /// </summary>
        private static void SetTestRepo() {
            _testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<CategoryDescription>(new ZenvaLixDB());
        }
        public static void ResetTestRepo() {
            // Dropping the repository discards every test item; a new, empty one is created
            // straight away.
            _testRepo = null;
            SetTestRepo();
        } 
        public static void Setup(List<CategoryDescription> testlist) {
            SetTestRepo();
            // The caller's list becomes the item store itself, so later changes to that list show
            // up in queries.
            _testRepo._items = testlist;
        }        
        public static void Setup(CategoryDescription item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
        
        public static void Setup(int testItems) {
            SetTestRepo();
            // Adds the given number of default-valued items; zero or a negative count adds
            // nothing.
            for(int i = 0; i < testItems; i++){
                CategoryDescription item = new CategoryDescription();
                _testRepo._items.Add(item);
            }
        }
        

        bool _isNew;
        public bool IsNew()
        {
            return this._isNew;
        }

        public void SetIsNew(bool isNew)
        {
            this._isNew = isNew;
        }

        bool _isLoaded;
        public bool IsLoaded()
        {
            return this._isLoaded;
        }

        List<IColumn> _dirtyColumns;       
		public bool IsDirty()
		{
			return (this._dirtyColumns.Count > 0); 
		}

        public List<IColumn> GetDirtyColumns() 
        {
            return this._dirtyColumns;
        }

				ZenvaLixDB _db;

        private int _CategoryDescriptionId;
        private int _CategoryId;
        private string _DisplayName;
        private string _Description;
        private string _CultureCode;
        private int? _ContentId;
        private bool _RenderAsContent;

        /// <summary>
        /// Constructor taking connection inputs; the shared database instance is used.
        /// </summary>
        public CategoryDescription(string connectionString, string providerName) 
        { 
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        private void Init()
        {
            // Test mode is on only when the connection string is exactly "test", in any letter
            // case, and decides which repository this instance uses.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", System.StringComparison.InvariantCultureIgnoreCase);
			// The dirty list must exist before any property is set, because every setter adds to
			// it.
			_dirtyColumns = new List<IColumn>();
            if (TestMode){
                SetTestRepo();
                _repo = _testRepo;
            }
            else {
                _repo = new SubSonic.Repository.SubSonicRepository<CategoryDescription>(_db);
            }
            
            //check to see if we need to set the table object
            if (tbl==null)
            {
                tbl=_repo.GetTable();
            }
            // A freshly built object counts as new, so Save will insert it.
            _isNew = true;
        }
        
        /// <summary>
        /// Parameterless constructor that uses the shared database instance.
        /// </summary>
        public CategoryDescription()
        {
            _db = ZenvaLixDB.Instance;
            Init();
        }
        
        /// <summary>
        /// Provides access to the tables columns metadata
        /// </summary>
        public IList<IColumn> Columns 
        {
            get 
            {
                return tbl.Columns; 
            }
        }

        /// <summary>
        /// Provides a strongly typed constructor for simplified querying with Linq
        /// </summary>
        public CategoryDescription(Expression<Func<CategoryDescription, bool>> expression) : this()
        {
            // IsLoaded reflects whether the expression matched a row.
            _isLoaded = _repo.Load<CategoryDescription>(this, expression);
        }

        /// <summary>
        /// Every static lookup, paging, existence check and bulk delete passes through here, so the
        /// licence is checked before each of these data accesses.
        /// </summary>
        internal static SubSonic.Repository.IRepository<CategoryDescription> GetRepo(string connectionString, string providerName){
      Licensing.LicensingService.AuthenticateLicense();
      ZenvaLixDB db;
            // An empty connection string selects the default database; otherwise both inputs build
            // a specific one.
            if (String.IsNullOrEmpty(connectionString))
                db = new ZenvaLixDB();
            else
                db = new ZenvaLixDB(connectionString, providerName);

            SubSonic.Repository.IRepository<CategoryDescription> repo;
            // In test mode every caller shares the one static test repository and its items.
            if(db.TestMode){
                CategoryDescription.SetTestRepo();
                repo = _testRepo;
            }
            else
                repo = new SubSonic.Repository.SubSonicRepository<CategoryDescription>(db); 
            return repo;
        }

        internal static SubSonic.Repository.IRepository<CategoryDescription> GetRepo(){
            return GetRepo("", "");
        }

        /// <summary>
        /// Returns a single object from the Database. 
        /// Note - we are encouraging the user to get their object via this method instead of the constructor so they can leverage Linq with our Repository... so the constructors are less discoverable.
        /// </summary>
        public static CategoryDescription SingleOrDefault(Expression<Func<CategoryDescription, bool>> expression){
            var repo = GetRepo();
            var query = repo.Find(expression);
            CategoryDescription single = null;
            // Several matches are not an error; the first one is returned and marked as loaded. No
            // match returns null.
            if (query.Count()>0){
                single = query.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }

        /// <summary>
        /// Returns a single object from the Database. 
        /// Note - we are encouraging the user to get their object via this method instead of the constructor so they can leverage Linq with our Repository... so the constructors are less discoverable.
        /// </summary>
        public static CategoryDescription SingleOrDefault(Expression<Func<CategoryDescription, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
            var query = repo.Find(expression);
            
            CategoryDescription single = null;
            if (query.Count()>0){
                single = query.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }

            return single;
        }

        /// <summary>
        /// Checks for the existence of a record depending on the criteria
        /// </summary>
        /// <param name="expression"></param>
        public static bool Exists(Expression<Func<CategoryDescription, bool>> expression, string connectionString, string providerName) {
            // Runs the criteria against the full queryable set for the given connection.
            return All(connectionString, providerName).Any(expression);
        }

        /// <summary>
        /// Checks for the exsistance of a record depending on the criteria
        /// </summary>
        /// <param name="expression"></param>
        public static bool Exists(Expression<Func<CategoryDescription, bool>> expression) {
            return All().Any(expression);
        }


        /// <summary>
        /// Returns a collection of CategoryDescription
        /// Note - we are encouraging the user to get their objects via this method instead of the constructor so they can leverage Linq with our Repository... so the constructors are less discoverable.
        /// </summary>
        /// <param name="expression"></param>
        public static IList<CategoryDescription> Find(Expression<Func<CategoryDescription, bool>> expression) {
            var repo = GetRepo();
            return repo.Find(expression).ToList();
        }
        /// <summary>
        /// Returns a collection of CategoryDescription
        /// Note - we are encouraging the user to get their objects via this method instead of the constructor so they can leverage Linq with our Repository... so the constructors are less discoverable.
        /// </summary>
        /// <param name="expression"></param>
        public static IList<CategoryDescription> Find(Expression<Func<CategoryDescription, bool>> expression, string connectionString, string providerName) {
            var repo = GetRepo(connectionString, providerName);
                return repo.Find(expression).ToList();
        }

        /// <summary>
        /// Returns an IQueryable collection of CategoryDescription. 
        /// Note - we are encouraging the user to get their objects via this method instead of the constructor so they can leverage Linq with our Repository... so the constructors are less discoverable.
		///</summary>
		///<param name="connectionString">The Connection String</param>
		///<param name="providerName">The name of the Database Provider</param>
		///<returns>IQueryable<CategoryDescription> </returns>
        public static IQueryable<CategoryDescription> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }
        /// <summary>
        /// Returns an IQueryable collection of CategoryDescription 
        /// Note - we are encouraging the user to get their objects via this method instead of the constructor so they can leverage Linq with our Repository... so the constructors are less discoverable.
		///</summary>
		///<returns>IQueryable<CategoryDescription> </returns>
        public static IQueryable<CategoryDescription> All() {
            return GetRepo().GetAll();
        }
        /// <summary>
        /// Returns a sorted page of CategoryDescription from the Database.
        /// </summary>
        /// <param name="sortBy"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="connectionString"></param>
        /// <param name="providerName"></param>
        public static PagedList<CategoryDescription> GetPaged(string sortBy, int pageIndex,
            int pageSize, string connectionString, string providerName) {
            // Sorting, paging and page numbering are left to the repository.
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        
        /// <summary>
        /// Returns a sorted page of CategoryDescription from the Database.
        /// </summary>
        /// <param name="sortBy"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        public static PagedList<CategoryDescription> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }        
        /// <summary>
        /// Returns a page of CategoryDescription from the Database.
        ///</summary> 
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="connectionString"></param>
        /// <param name="providerName"></param>
        public static PagedList<CategoryDescription> GetPaged(int pageIndex,
            int pageSize, string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }

        /// <summary>
        /// Returns a page of CategoryDescription from the Database.
        ///</summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        public static PagedList<CategoryDescription> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }        

        #endregion
        
        #region Keys
        /// <summary>
        /// Returns the Name of this tables primary key.
        /// </summary>
        public string KeyName() 
        {
            return "CategoryDescriptionId";
        }
        
        public object KeyValue() 
        {
            return this.CategoryDescriptionId;
        }        

		public void SetKeyValue(object value)
		{
			if (value != null && value != DBNull.Value) {
                // The key is converted to int and set through the property named by KeyName, so
                // that string must match the property name. Setting it this way also marks the key
                // column dirty.
                var settable = value.ChangeTypeTo<int>();
                GetType().GetProperty(KeyName()).SetValue(this, settable, null);
            }
		}
        
        /// <summary>
        /// Returns the display name.
        /// </summary>
        public override string ToString() 
        {
            return DisplayName ?? String.Empty;
        }
        
        /// <summary>
        /// Compares two CategoryDescription objects by their primary key value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj.GetType().Equals(typeof(CategoryDescription)))
            {
                CategoryDescription a = (CategoryDescription)obj;
                return object.Equals(a.KeyValue(), this.KeyValue());
            }
            return base.Equals(obj);
        }
        
		public string DescriptorValue()
		{
			return this.DisplayName.ToString();
		}

		public string DescriptorColumn()
		{
			return "DisplayName";
		}

    public static string GetKeyColumn() 
    {
        return "CategoryDescriptionId";
    }        

    public static string GetDescriptorColumn() 
    {
        return "DisplayName";
    }        

        #endregion

        /// <summary>
        /// A new query filtered on the current CategoryId is built each time this is read.
        /// </summary>
        public IQueryable<Category> Categories {
            get{
                SubSonic.Repository.IRepository<Category> repo = Category.GetRepo();
                return repo.GetAll().Where(items=>items.CategoryId == this._CategoryId);
            }
        }

        
        #region Columns Struct
		
        public int CategoryDescriptionId {
            get { return this._CategoryDescriptionId; } 
            set {
                this._CategoryDescriptionId = value;
		            var col = tbl.Columns.SingleOrDefault( x => x.Name == "CategoryDescriptionId");
                // When the table has no column of this name, the change is not tracked and Update
                // can skip it.
                if ( col != null ){
                    // A column is recorded once, however often it is set.
                    if(!_dirtyColumns.Any( x => x.Name == col.Name ) )
                        _dirtyColumns.Add(col);
                }
            }
        }
		
        public int CategoryId {
            get { return this._CategoryId; } 
            set {
                this._CategoryId = value;
		            var col = tbl.Columns.SingleOrDefault( x => x.Name == "CategoryId");
                if ( col != null ){
                    if(!_dirtyColumns.Any( x => x.Name == col.Name ) )
                        _dirtyColumns.Add(col);
                }
            }
        }
		
        public string DisplayName {
            get { return this._DisplayName; } 
            set {
                this._DisplayName = value;
		            var col = tbl.Columns.SingleOrDefault( x => x.Name == "DisplayName");
                if ( col != null ){
                    if(!_dirtyColumns.Any( x => x.Name == col.Name ) )
                        _dirtyColumns.Add(col);
                }
            }
        }
		
        public string Description {
            get { return this._Description; } 
            set {
                this._Description = value;
		            var col = tbl.Columns.SingleOrDefault( x => x.Name == "Description");
                if ( col != null ){
                    if(!_dirtyColumns.Any( x => x.Name == col.Name ) )
                        _dirtyColumns.Add(col);
                }
            }
        }
		
        public string CultureCode {
            get { return this._CultureCode; } 
            set {
                this._CultureCode = value;
		            var col = tbl.Columns.SingleOrDefault( x => x.Name == "CultureCode");
                if ( col != null ){
                    if(!_dirtyColumns.Any( x => x.Name == col.Name ) )
                        _dirtyColumns.Add(col);
                }
            }
        }
		
        public int? ContentId {
            get { return this._ContentId; } 
            set {
                this._ContentId = value;
		            var col = tbl.Columns.SingleOrDefault( x => x.Name == "ContentId");
                if ( col != null ){
                    if(!_dirtyColumns.Any( x => x.Name == col.Name ) )
                        _dirtyColumns.Add(col);
                }
            }
        }
		
        public bool RenderAsContent {
            get { return this._RenderAsContent; } 
            set {
                this._RenderAsContent = value;
		            var col = tbl.Columns.SingleOrDefault( x => x.Name == "RenderAsContent");
                if ( col != null ){
                    if(!_dirtyColumns.Any( x => x.Name == col.Name ) )
                        _dirtyColumns.Add(col);
                }
            }
        }
		
        #endregion

        #region Typed Sub Sonic members


        /// <summary>
        /// In test mode these return an empty command from the provider with no SQL built.
        /// </summary>
        public DbCommand GetUpdateCommand(){
            if(TestMode) return _db.DataProvider.CreateCommand();

            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        
        public DbCommand GetInsertCommand(){
            if(TestMode) return _db.DataProvider.CreateCommand();

            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public DbCommand GetDeleteCommand(){
            if(TestMode) return _db.DataProvider.CreateCommand();

            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }


        public void Update()
        {
            this.Update(_db.DataProvider);
        }

		/// <summary>
		/// Updates the record in the database if any property has changed.
		/// </summary>
        public void Update(IDataProvider provider) 
        {
			// With no changed columns no database call is made.
			if(this._dirtyColumns.Count > 0) {
				this._repo.Update(this,provider);
			}
        }   

        public void Add() 
        {
            this.Add(_db.DataProvider);
        }

		/// <summary>
		/// Saves a new record to the database and sets the generated key.
		/// </summary>
        public void Add(IDataProvider provider) 
        {
            // The key generated by the insert is written back; a null result leaves the key
            // unchanged.
            this.SetKeyValue(_repo.Add(this,provider));
            this._isNew = false;
        }

        public void Save()
        {
            this.Save(_db.DataProvider);
        }

		///<summary>
		/// Performs the Database Save operation
		/// if this item is not yet persisted to the database, the insert action is performed. 
		/// if this object does exist, the update action is performed. 
		///</summary>
        public void Save(IDataProvider provider) 
        {
			// Only the new flag picks insert or update; the key value plays no part.
			if (this._isNew) {
				this.Add(provider);
			} else {
				this.Update(provider);
			}
			// After the first successful save the object counts as stored, so a second Save
			// updates. If Add throws, this line is not reached and the object stays new.
			this._isNew = false;
        }

		/// <summary>
		/// Destroys a single record from the database, based on it's Primary Key value
		/// </summary>
        public void Delete(IDataProvider provider) {
            _repo.Delete(this.KeyValue());
        }

        public void Delete() {
            this.Delete(_db.DataProvider);
        }
        /// <summary>
        /// Destroys the records from the database that match a query
        /// </summary>
        public static void Delete(Expression<Func<CategoryDescription, bool>> expression) {
            var repo = GetRepo();
            repo.DeleteMany(expression);
        }

        #region IRecordBase Members

        public void Load(IDataReader rdr) {
            this.Load(rdr,true);
        }

        public void Load(IDataReader rdr,bool closeReader) {
            // Only the first row of the reader is read into this object.
            if (rdr.Read())
            {
                try {
                    rdr.Load(this);
                    // A loaded row marks the object as stored, so Save will update rather than
                    // insert.
                    this._isNew = false;
                    this._isLoaded = true;
                } catch {
                    // A failed mapping leaves the object marked as not loaded before the error is
                    // passed on.
                    this._isLoaded = false;
                    throw;
                }
            } else {
                // An empty reader marks the object as not loaded and leaves the new flag as it
                // was.
                this._isLoaded = false;
            }
            
            // The reader is disposed only when the caller asks for it; the one-argument overload
            // always asks.
            if (closeReader) {rdr.Dispose();}            
        }

        #endregion
        #endregion
    }
}
