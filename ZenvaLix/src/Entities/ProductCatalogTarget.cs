using System;
using System.Collections.Generic;
using System.Linq;
using SubSonic.Query;
using System.Data;
using System.Collections;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Data.Common;
using Castle.Windsor;
using SubSonic.Extensions;
using SubSonic.Repository;
using System.Linq.Expressions;

namespace ZenvaLix.Entities
{
	/// <summary>
	/// Table: ProductCatalogTarget
	/// Primary Key: ProductCatalogTargetId
	/// </summary>
	// ReSharper disable InconsistentNaming
	[SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_ProductCatalogTarget")]
	public class ProductCatalogTarget: IActiveRecord { 
			
		#region ' Class level variable declarations '
		/// <summary>
		/// TestItems is declared but this class never reads or writes it; the in-memory store used
		/// in test mode is _testRepo.
		/// </summary>
		static IList<ProductCatalogTarget> TestItems;
		/// <summary>
		/// One test repository is shared by every instance and every static call of this type, so
		/// items set up in one test stay visible until ResetTestRepo runs.
		/// </summary>
		static TestRepository<ProductCatalogTarget> _testRepo;
		
		public bool TestMode = false;
		IRepository<ProductCatalogTarget> _repo;
		/// <summary>
		/// The table schema is cached once per type from the first repository that builds an
		/// instance, so later instances reuse that schema whatever database they were made for.
		/// </summary>
		static ITable tbl;
		bool _isNew;
		bool _isLoaded;
		List<IColumn> _dirtyColumns;
		ZenvaLixDB _db;
		#endregion
		
		
		#region ' Built-in testing '
		// ReSharper restore InconsistentNaming

		public void SetIsLoaded(bool isLoaded){
		   _isLoaded=isLoaded;
		}
		
		static void SetTestRepo(){
			// Creates the shared test repository only on first use, so repeated calls keep the
			// items already placed in it.
			_testRepo = _testRepo ?? new TestRepository<ProductCatalogTarget>(new ZenvaLixDB());
		}
		
		// ReSharper disable InconsistentNaming
		public static void ResetTestRepo(){
			// Clearing the field first forces SetTestRepo to build a fresh, empty repository
			// instead of keeping the old one.
			_testRepo = null;
			SetTestRepo();
		}
		
		// ReSharper restore InconsistentNaming

		public static void Setup(List<ProductCatalogTarget> testlist){
			SetTestRepo();
			// This replaces the repository's item list with the caller's list itself, so later
			// changes to that list show through to queries.
			_testRepo._items = testlist;
		}

		public static void Setup(ProductCatalogTarget item)
		{
			SetTestRepo();
			_testRepo._items.Add(item);
		}
		/// <summary>
		/// Adds the given number of blank, new instances; zero or a negative count adds nothing.
		/// </summary>
		public static void Setup(int testItems)
		{
		    SetTestRepo();
			for (int i = 0; i < testItems; i++)
			{
			    var item = new ProductCatalogTarget();
			    _testRepo._items.Add(item);
			}
		}
		
		
		public bool IsNew(){
			return _isNew;
		}
		
		public void SetIsNew(bool isNew)	{
			 _isNew=isNew;
		}
		
		public bool IsLoaded(){
			return _isLoaded;
		}
		
		
		public bool IsDirty()
		{
			// Holds only after a property setter has run, so a record fresh from the constructor
			// is not dirty.
			return _dirtyColumns.Count > 0; 
		}
		
		public List<IColumn> GetDirtyColumns()
		{
		    return _dirtyColumns;
		}
	
		/// <summary>
		/// An empty or null connection string falls back to the shared ZenvaLixDB.Instance.
		/// </summary>
		public ProductCatalogTarget(string connectionString, string providerName)
        {
            _db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
        }
		
		/// <summary>
		/// Test mode is on only when the provider's connection string is exactly "test", with case
		/// ignored.
		/// </summary>
		void Init(){
			TestMode = _db.DataProvider.ConnectionString.
				Equals("test", StringComparison.InvariantCultureIgnoreCase);
			
			_dirtyColumns = new List<IColumn>();

			if(TestMode){
				SetTestRepo();
				_repo=_testRepo;
			}else{
				_repo=new SubSonicRepository<ProductCatalogTarget>(_db);
			}			
			
			// The schema must be loaded before any property setter runs, because every setter
			// looks up its column in tbl.
			if(tbl==null)
				tbl = _repo.GetTable();
				
			// A new instance counts as unsaved, so the first Save inserts instead of updating.
			_isNew=true;
		}
		
		public ProductCatalogTarget(){
            _db = ZenvaLixDB.Instance;
			Init();
		}

		public IList<IColumn> Columns
		{
			get
			{
                return tbl.Columns;
			}
		}

		public ProductCatalogTarget(Expression<Func<ProductCatalogTarget, bool>> expression):this(){
			// Runs after the parameterless constructor has set up _repo and tbl, so the repository
			// can fill this instance and the dirty tracking works.
			_isLoaded = _repo.Load(this,expression); 
		}
		#endregion


        #region OPF stuff
        /// <summary>
        /// Every static query method goes through here, so each one checks the licence first and
        /// builds a fresh database object per call.
        /// </summary>
        internal static IRepository<ProductCatalogTarget> GetRepo(string connectionString, string providerName)
        {
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            
            ZenvaLixDB db;
            
            // An empty or null connection string falls back to the default ZenvaLixDB
            // configuration, and providerName is then ignored.
            if (string.IsNullOrEmpty(connectionString))
            {
                db = new ZenvaLixDB();
            }
            else
            {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            
            IRepository<ProductCatalogTarget> repo;
            // Here the test switch comes from the database object, not from the connection string
            // check used in Init.
            if (db.TestMode)
            {
                SetTestRepo();
                repo = _testRepo;
            }
            else
            {
                repo = new SubSonicRepository<ProductCatalogTarget>(db);
            }
            return repo;
        }

        internal static IRepository<ProductCatalogTarget> GetRepo()
        {
            return GetRepo("", "");
        }

        public static ProductCatalogTarget SingleOrDefault(Expression<Func<ProductCatalogTarget, bool>> expression)
        {
            IRepository<ProductCatalogTarget> repo = GetRepo();
            var results = repo.Find(expression);
            ProductCatalogTarget single = null;
            // The query is enumerated twice, once to count and once to list, and only the first
            // match is returned when several exist; none gives null.
            if (results.Count() > 0)
            {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }

        public static ProductCatalogTarget SingleOrDefault(Expression<Func<ProductCatalogTarget, bool>> expression, string connectionString, string providerName)
        {
            IRepository<ProductCatalogTarget> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            ProductCatalogTarget single = null;
            if (results.Count() > 0)
            {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }

        public static bool Exists(Expression<Func<ProductCatalogTarget, bool>> expression, string connectionString, string providerName)
        {
            // Exists runs over the full GetAll query, so the expression is applied to every row of
            // the table.
            return All(connectionString, providerName).Any(expression);
        }

        public static bool Exists(Expression<Func<ProductCatalogTarget, bool>> expression)
        {
            return All().Any(expression);
        }
        
        public static IList<ProductCatalogTarget> Find(Expression<Func<ProductCatalogTarget, bool>> expression)
        {
            IRepository<ProductCatalogTarget> repo = GetRepo();
            return repo.Find(expression).ToList();
         
        }

        public static IList<ProductCatalogTarget> Find(Expression<Func<ProductCatalogTarget, bool>> expression, string connectionString, string providerName)
        {
            IRepository<ProductCatalogTarget> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();

        }

        public static IQueryable<ProductCatalogTarget> All(string connectionString, string providerName)
        {
             return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<ProductCatalogTarget> All()
        {
             return GetRepo().GetAll();
        }

		public static PagedList<ProductCatalogTarget> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
		{
			return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}
		
		public static PagedList<ProductCatalogTarget> GetPaged(string sortBy, int pageIndex, int pageSize)
		{
			return GetRepo().GetPaged(sortBy, pageIndex, pageSize);		
		}

		public static PagedList<ProductCatalogTarget> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
		{
		    return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
		
		public static PagedList<ProductCatalogTarget> GetPaged(int pageIndex, int pageSize)
		{
		    return GetRepo().GetPaged(pageIndex, pageSize);
		}
	    #endregion

		#region ' Keys '
		/// <summary>
		/// The key is a mandatory method required by SubSonic.
		/// </summary>
		/// <returns>A string representation of the table's primary key.</returns>
		// ReSharper disable InconsistentNaming
		public string KeyName()
		// ReSharper restore InconsistentNaming
		{
            return "ProductCatalogTargetId";
		}
		/// <summary>
		/// The key values method is a mandatory method required by SubSonic.
		/// </summary>
		/// <returns>A string representation of the table's primary key value.</returns>
		// ReSharper disable InconsistentNaming
		public object KeyValue()
		// ReSharper restore InconsistentNaming
		{
			return ProductCatalogTargetId;
		}
		
		// ReSharper disable InconsistentNaming
		public void SetKeyValue(object value)
		// ReSharper restore InconsistentNaming
		{
			if (value != null && value!=DBNull.Value)
            {
                // The repository may hand back the new key as another numeric type, so it is
                // converted to int before being set.
                var convertedValue = value.ChangeTypeTo<int>();
                // Setting the key through the property marks the key column dirty, just like any
                // other assignment.
                GetType().GetProperty(KeyName()).SetValue(this, convertedValue, null);
            }
		}
		#endregion

		#region ' Friendly Name '
		/// <summary>
		/// The ToString method overload is used to return a user friendly name. In some cases this is used in relationship classes to identify the table.
		/// </summary>
		/// <returns>A string representation of the table's name value.</returns>
		 public override string ToString()
        {
            // Gives an empty string when Name is null.
            return Name ?? string.Empty;
        }
		#endregion
        
        #region ' Equals '
        public override bool Equals(object obj)
        {
            // A null argument is not equal; two records of this type are
            // equal when their keys match, so two unsaved records with key 0 compare equal.
            if (obj != null && obj.GetType() == typeof(ProductCatalogTarget))
                {
                    ProductCatalogTarget compare = (ProductCatalogTarget)obj;
                    return Equals(compare.KeyValue(), this.KeyValue());
                }
            return base.Equals(obj);
        }
        #endregion
        
		#region ' Descriptor '
		
		/// <summary>
		/// The DescriptorValue is a mandatory method required by SubSonic.
		/// </summary>
		/// <returns>A string representation of the table's name value.</returns>
		// ReSharper disable InconsistentNaming
		public string DescriptorValue()
		// ReSharper restore InconsistentNaming
		{
			return Name.ToString(); 
		}

		/// <summary>
		/// The DescriptorColumn is a mandatory method required by SubSonic.
		/// </summary>
		/// <returns>A string representation of the table's human readable column name.</returns>
		// ReSharper disable InconsistentNaming
		public string DescriptorColumn()
		// ReSharper restore InconsistentNaming
		{
			return "Name";
		}

		/// <summary>
		/// The GetKeyColumn is a static method returning the key column.
		/// </summary>
		/// <returns>A static string representation of the table's primary key column name.</returns>
		// ReSharper disable InconsistentNaming
        public static string GetKeyColumn()
		    // ReSharper restore InconsistentNaming
		{
            return "ProductCatalogTargetId";
		}

        /// <summary>
		/// The GetDescriptorColumn is a static method returning the descriptor column.
		/// </summary>
		/// <returns>A static string representation of the table's human readable column name.</returns>
		// ReSharper disable InconsistentNaming
        public static string GetDescriptorColumn()
		    // ReSharper restore InconsistentNaming
        {
            return "Name";
        }
		#endregion

		#region ' Foreign Keys '

		public IQueryable<Target> Targets
		{
            get
            {
				var rep = Target.GetRepo();
				// Matches Target rows whose TargetId equals this record's key, and queries again
				// every time the property is read.
				return rep.GetAll().Where(items => items.TargetId == _ProductCatalogTargetId);
			}
		}
		#endregion


		#region ' Columns '
		
		// ReSharper disable InconsistentNaming
		public int ProductCatalogTargetId 
		// ReSharper restore InconsistentNaming
        {
			get { return _ProductCatalogTargetId; }
            set
            {
                _ProductCatalogTargetId = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductCatalogTargetId");
                // Each column is recorded at most once, however many times it is assigned; the
                // list is never cleared in this class, even after Save.
                if (col != null && !_dirtyColumns.Any(x=>x.Name==col.Name))
							_dirtyColumns.Add(col); 
            }
        }
		
		int _ProductCatalogTargetId;
  		// ReSharper disable InconsistentNaming
		public string Name 
		// ReSharper restore InconsistentNaming
        {
			get { return _Name; }
            set
            {
                _Name = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "Name");
                if (col != null && !_dirtyColumns.Any(x=>x.Name==col.Name))
							_dirtyColumns.Add(col); 
            }
        }
		
		string _Name;
  
		#endregion
		#region ' Update/Insert/Delete methods '
		
		/// <summary>
        /// Returns the SQL command as a DbCommand that can be executed against the server
        /// </summary>
        public DbCommand GetUpdateCommand() {
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToUpdateQuery(provider: _db.Provider).GetCommand().ToDbCommand();
		}
		
		/// <summary>
        /// Returns the SQL command as a DbCommand that can be executed against the server
        /// </summary>
        public DbCommand GetInsertCommand() {
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToInsertQuery(provider: _db.Provider).GetCommand().ToDbCommand();
		}
		
		/// <summary>
        /// Returns the SQL command as a DbCommand that can be executed against the server
        /// </summary>
        public DbCommand GetDeleteCommand() {
            if (TestMode) {
                return _db.DataProvider.CreateCommand();
            }
            return this.ToDeleteQuery(provider: _db.Provider).GetCommand().ToDbCommand();
		}
        
		/// <summary>
		///  Updates the current instance.
		/// </summary>
		public void Update()
		{
			Update(_db.DataProvider);
		}
		/// <summary>
		///  Updates the current instance.
		/// </summary>
		public void Update(IDataProvider provider)
		{
			// With no assigned columns, the update is skipped and nothing reaches the database.
			if(_dirtyColumns.Count>0)
				_repo.Update(this, provider);
		}

		/// <summary>
		/// Inserts a record, can be used with the Object Data Source
		/// </summary>
		public void Add()
		{
			Add(_db.DataProvider);
		}
		/// <summary>
		/// Inserts a record, can be used with the Object Data Source
		/// </summary>
		public void Add(IDataProvider provider)
		{
			 // The key returned from the insert is written back so that later Update and Delete
			 // calls target the new row.
			 this.SetKeyValue(_repo.Add(this, provider));
			 _isNew = false;
		}
		

        /// <summary>
        /// Saves the current instance.
        /// </summary>
        public void Save()
        {
            Save(_db.DataProvider);
        }
        
        /// <summary>
        /// Saves the current instance.
        /// </summary>
        public void Save(IDataProvider provider)
        {
            // Save decides by the new flag alone, so a loaded record that is marked new again with
            // SetIsNew(true) is inserted again.
            if(_isNew){
                Add(provider);
            }else{
                Update(provider);
            }
            _isNew = false;
        }
		
		/// <summary>
		/// Deletes the current instance by its primary key.
		/// </summary>		
		public void Delete(IDataProvider provider)
		{
		    // The provider argument is not passed on; deletion always runs through this instance's
		    // repository.
		    _repo.Delete(KeyValue());
        }

        /// <summary>
		/// Deletes the current instance by its primary key.
		/// </summary>		
		public void Delete()
		{
		   Delete(_db.DataProvider);
        }

		/// <summary>
		/// Deletes one or more records.
		/// </summary>
		public static void Delete(Expression<Func<ProductCatalogTarget, bool>> expression)
		{
			IRepository<ProductCatalogTarget> repo = GetRepo();
			repo.DeleteMany(expression);
		}
		#endregion

        #region ' Shared Readers '
        public void Load(IDataReader rdr){
           Load(rdr,true);
        }
		
		public void Load(IDataReader rdr, bool closeReader) {
			// Only the first row is read; a reader with no rows leaves the instance unchanged and
			// not loaded.
			if (rdr.Read())
			{
				try {
					rdr.Load(this);
					_isNew = false;
					_isLoaded = true;
				}
				catch {
					// A failed mapping marks the record as not loaded and throws the error again,
					// and the reader then stays open.
					_isLoaded = false;
					throw;
				}
			}
            else
			{
			    _isLoaded = false;
			}
            // When closeReader is true, the reader is disposed even if no row was found.
            if (closeReader) rdr.Dispose();
    	}
    	#endregion

	}
}
