using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Query;
using SubSonic.Repository;
using SubSonic.Schema;
using SubSonic.SqlGeneration.Schema;
using System.ComponentModel;

namespace ZenvaLix.Entities
{	
	[Serializable]
    public class ProductRelation : IActiveRecord
    {
		public bool TestMode = false;
		static IList<ProductRelation> TestItems;
		static TestRepository<ProductRelation> _testRepo;
		IRepository<ProductRelation> _repo;

		static ITable tbl;
		bool _isNew = false;
		bool _isLoaded = false;
		public void SetIsLoaded(bool isLoaded)
		{
			this._isLoaded = isLoaded;
		}	
		static void SetTestRepo()
		{
			// Created lazily once and reused. ResetTestRepo discards it, which empties the shared
			// in-memory list for every caller.
			_testRepo = _testRepo ?? new TestRepository<ProductRelation>(new ZenvaLixDB());
		}
		public static void ResetTestRepo()
		{
			_testRepo = null;
			SetTestRepo();
		}
		public static void Setup(List<ProductRelation> testlist)
		{
			SetTestRepo();
			// Replaces the shared list by reference, so later Add or Delete calls change the
			// caller's list too.
			_testRepo._items = testlist;
		}
		public static void Setup(ProductRelation item)
		{
			SetTestRepo();
			_testRepo._items.Add(item);
		}
		/// <summary>
		/// Adds default-valued items, with every key 0. Equals compares keys, so these items all
		/// compare equal to each other.
		/// </summary>
		public static void Setup(int testItems)
		{
			SetTestRepo();
			for (int i = 0; i < testItems; i++)
			{
				var itm = new ProductRelation();
				_testRepo._items.Add(itm);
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
		/// <summary>
		/// Returns true if an item has been changed after loading.
		/// </summary>
		public bool IsDirty()
		{
			return _dirtyColumns.Count > 0;
		}
		/// <summary>
		/// Lists the columns that changed after the object was loaded.
		/// </summary>
		public List<IColumn> GetDirtyColumns()
		{
			return _dirtyColumns;
		}
		public ProductRelation(string connectionString, string providerName) 
		{ 
			_db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
		}
		void Init()
		{
			// Test mode is chosen only by the connection string being the literal "test", compared
			// without regard to case. Every other value uses the SubSonic repository on the real
			// database.
			TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
			_dirtyColumns = new List<IColumn>();
			if (TestMode)
			{
				SetTestRepo();
				_repo = _testRepo;
			}
			else
			{
				_repo = new SubSonicRepository<ProductRelation>(_db);
			}
			// The table schema is cached statically from the first instance's repository. Property
			// setters look up columns in it, so an instance must go through Init before any setter
			// runs.
			if (tbl == null)
			{
				tbl = _repo.GetTable();
			}
			// A freshly built object is new, so Save inserts it. Load clears this flag after a row
			// is read.
			_isNew = true;		
		}
		public ProductRelation() 
		{ 
			_db = ZenvaLixDB.Instance;
			Init();
		}
		public IList<IColumn> Columns
		{
			get{return tbl.Columns;}
		}
        public ProductRelation(Expression<Func<ProductRelation, bool>> expression) : this()
        {
			this._isLoaded = _repo.Load(this, expression);
        }
        
		
		internal static IRepository<ProductRelation> GetRepo(string connectionString, string providerName)
		{
			// The licence check runs before every static data access, because each finder, pager,
			// counter and static Delete goes through here.
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
			// An empty connection string falls back to the default database. The parameterless
			// GetRepo relies on this by passing "".
			if (string.IsNullOrEmpty(connectionString))
			{
				db = new ZenvaLixDB();
			}
			else
			{
				db = new ZenvaLixDB(connectionString, providerName);
			}
			IRepository<ProductRelation> repo;
			if (db.TestMode)
			{
				SetTestRepo();
				repo = _testRepo;
			}
			else
			{
				repo = new SubSonicRepository<ProductRelation>(db);
			}
			return repo;		
		}
		internal static IRepository<ProductRelation> GetRepo()
		{
            return GetRepo("", "");
		}
		public static ProductRelation SingleOrDefault(Expression<Func<ProductRelation, bool>> expression)
		{
			IRepository<ProductRelation> repo = GetRepo();
			var results=repo.Find(expression);
			ProductRelation single = null;
			// Only the first match is returned, even when the expression matches several rows.
			// With no match the result is null, not an empty object.
			if (results.Count() > 0){
				single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
			return single;
		}

		public static ProductRelation SingleOrDefault(Expression<Func<ProductRelation, bool>> expression, string connectionString, string providerName)
		{
			IRepository<ProductRelation> repo = GetRepo(connectionString, providerName);
			var results = repo.Find(expression);
		    ProductRelation single = null;
			if (results.Count() > 0){
				single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
			return single;
		}
		
        /// <summary>
        /// Existence is tested through All(), so the licence check and test-mode switch apply here
        /// too.
        /// </summary>
        public static bool Exists(Expression<Func<ProductRelation, bool>> expression, string connectionString, string providerName)
        {
            return ProductRelation.All(connectionString, providerName).Any(expression);
        }
		        public static bool Exists(Expression<Func<ProductRelation, bool>> expression)
        {
            return ProductRelation.All().Any(expression);
        }
		public static IList<ProductRelation> Find(Expression<Func<ProductRelation, bool>> expression) 
		{
			IRepository<ProductRelation> repo = GetRepo();
			return repo.Find(expression).ToList();
		}

		public static IList<ProductRelation> Find(Expression<Func<ProductRelation, bool>> expression, string connectionString, string providerName) {
			IRepository<ProductRelation> repo = GetRepo(connectionString, providerName);
			return repo.Find(expression).ToList();
		}

       
        public static IQueryable<ProductRelation> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }
		public static IQueryable<ProductRelation> All()
        {
            return GetRepo().GetAll();
        }

		public static PagedList<ProductRelation> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
			return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}
		public static PagedList<ProductRelation> GetPaged(string sortBy, int pageIndex, int pageSize) {
			return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
		}
		public static PagedList<ProductRelation> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
			return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
		public static PagedList<ProductRelation> GetPaged(int pageIndex, int pageSize) {
			return GetRepo().GetPaged(pageIndex, pageSize);
		}
		#region ++ Active Record ++
		public string KeyName() {
			return "ProductRelationId";
		}
		public object KeyValue() {
			return this.ProductRelationId;
		}
		/// <summary>
		/// Null and DBNull are ignored, which leaves the key unchanged. An insert that returns no
		/// key therefore keeps 0.
		/// </summary>
		public void SetKeyValue(object value) {
			if (value != null && value != DBNull.Value) {
				// Use the setter so the column knows about the change..
				this.GetType().GetProperty(this.KeyName()).SetValue(this, value.ChangeTypeTo<int>(), null);
			}
        }
        public override string ToString() { return this.ProductId.ToString(); }
        public override bool Equals(object obj)
        {
            // The type must match exactly, so subclasses fall back to reference equality. Two
            // unsaved objects both have key 0 and count as equal. GetHashCode is not overridden to
            // match this.
            if (obj != null && obj.GetType() == typeof(ProductRelation))
            {
                var compare = (ProductRelation)obj;
                return compare.KeyValue().Equals(this.KeyValue());
            }
            return base.Equals(obj);
        }
		public string DescriptorValue() {
			return this.ProductId.ToString();
        }
		public string DescriptorColumn() {
			return "ProductId";
        }
		public static string GetKeyColumn()
		{
			return "ProductRelationId";
		}
		public static string GetDescriptorColumn()
		{
			return "ProductId";
		}
#endregion
		#region ++ Relationship ++
		public IQueryable<ProductRelationType> ProductRelationTypes
		{
			get
			{
				IRepository<ProductRelationType> repo = ProductRelationType.GetRepo();
				// The query uses the backing field, which is read when the query is run, not when
				// the property is accessed.
				return repo.GetAll().Where(items => items.ProductRelationTypeId == this._ProductRelationTypeId);
			}
		}

		public IQueryable<Product> Products
		{
			get
			{
				IRepository<Product> repo = Product.GetRepo();
				return repo.GetAll().Where(items => items.ProductId == this._ProductId);
			}
		}

		/// <summary>
		/// Products2 follows RelatedProductId, and Products follows ProductId. Both point at the
		/// product table, so only the column differs.
		/// </summary>
		public IQueryable<Product> Products2
		{
			get
			{
				IRepository<Product> repo = Product.GetRepo();
				return repo.GetAll().Where(items => items.ProductId == this._RelatedProductId);
			}
		}

		#endregion
		#region ++ Properties ++
				
		[DefaultValue(0)]
		public int ProductRelationId
		{
			get { return _ProductRelationId; }
			set 
            { 
				_ProductRelationId = value; 
                // Marks the column dirty even when the new value equals the old one. Each column
                // is recorded at most once, matched by name.
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductRelationId");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){ _dirtyColumns.Add(col);}
            } 
		}
		  
		private int _ProductRelationId;
		
		[DefaultValue(0)]
		public int ProductId
		{
			get { return _ProductId; }
			set 
            { 
				_ProductId = value; 
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductId");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){ _dirtyColumns.Add(col);}
            } 
		}
		  
		private int _ProductId;
		
		[DefaultValue(0)]
		public int RelatedProductId
		{
			get { return _RelatedProductId; }
			set 
            { 
				_RelatedProductId = value; 
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "RelatedProductId");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){ _dirtyColumns.Add(col);}
            } 
		}
		  
		private int _RelatedProductId;
		
		[DefaultValue(0)]
		public int ProductRelationTypeId
		{
			get { return _ProductRelationTypeId; }
			set 
            { 
				_ProductRelationTypeId = value; 
                IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductRelationTypeId");
                if (col != null && !_dirtyColumns.Any(x => x.Name == col.Name)){ _dirtyColumns.Add(col);}
            } 
		}
		  
		private int _ProductRelationTypeId;

		private List<IColumn> _dirtyColumns;
       
		private ZenvaLixDB _db;
		/// <summary>
		/// Returns a DbCommand object with an update query populated with values. It will set the commandText property of the command to the sql update statement.
		/// </summary>
		public DbCommand GetUpdateCommand() {
			// In test mode an empty command is returned with no SQL, because nothing is sent to
			// the database.
			if (TestMode)
				return _db.DataProvider.CreateCommand();
			return this.ToUpdateQuery<ProductRelation>(_db.Provider).GetCommand().ToDbCommand();
		}
		/// <summary>
		/// Returns a DbCommand object with an insert query populated with values.
		/// </summary>
		public DbCommand GetInsertCommand() {
			if (TestMode)
				return _db.DataProvider.CreateCommand();
			return this.ToInsertQuery<ProductRelation>(_db.Provider).GetCommand().ToDbCommand();
		}
		/// <summary>
		/// Returns a DbCommand object with a delete query populated with values.
		/// </summary>
		public DbCommand GetDeleteCommand() {
			if (TestMode)
				return _db.DataProvider.CreateCommand();
			return this.ToDeleteQuery<ProductRelation>(_db.Provider).GetCommand().ToDbCommand();
		}
		#endregion
		#region ++ Active Record Persistance Methods ++
		/// <summary>
		/// Saves any changes made using the current IDataProvider instance.
		/// </summary>
        public void Update() {
			Update(_db.DataProvider);
		}
		/// <summary>
		/// Saves any changes using the argument provider.
		/// </summary>
        public void Update(IDataProvider provider) {
			// With no dirty columns no update is issued at all. Objects built through the object
			// initialiser or the loading path count as dirty only if their setters ran.
			if (_dirtyColumns.Count > 0) {
				_repo.Update(this, provider);
			}
		}
		/// <summary>
		/// Inserts the current object into the database using the current IDataProvider.
		/// </summary>
        public void Add() {
			Add(_db.DataProvider);
		}
		/// <summary>
		/// Inserts the current object into the database using the argument provider.
		/// </summary>
        public void Add(IDataProvider provider) {
			// The key produced by the insert is written back through the property setter, which
			// also marks the key column dirty.
			SetKeyValue(_repo.Add(this, provider));
			_isNew = false;
		}
		/// <summary>
		/// Saves the current object. If object is new the object will be inserted in the database. 
        /// Otherwise the existing object in the database gets updated.
		/// </summary>
        public void Save() {
			Save(_db.DataProvider);
		}
		/// <summary>
		/// Saves the current object. If object is new the object will be inserted in the database. 
        /// Otherwise the existing object in the database gets updated.
		/// </summary>
        public void Save(IDataProvider provider) {
			// The flag is cleared after either branch, so a second Save updates instead of
			// inserting again. If Add throws, the flag stays set and a retry will insert.
			if (_isNew) {
				Add(provider);
			} else {
				Update(provider);
			}
			_isNew = false;
		}
		/// <summary>
		/// Deletes the current item from the database using the current IDataProvider.
		/// </summary>
		public void Delete(IDataProvider provider) {
			// Deletes by key only and ignores the provider argument. In non-test mode it uses the
			// repository picked in Init.
			_repo.Delete(this.KeyValue());
		}
		/// <summary>
		/// Deletes the current item from the database using the current IDataProvider.
		/// </summary>
		public void Delete() {
			
            this.Delete(_db.DataProvider);
        }
        /// <summary>
        /// Deletes every matching row in one call. It uses the default database, never the
        /// instance's connection.
        /// </summary>
        public static void Delete(Expression<Func<ProductRelation, bool>> expression) {
			IRepository<ProductRelation> repo = GetRepo();
           	 repo.DeleteMany(expression);
        }

        #endregion

		#region ++ Load from Reader ++
		/// <summary>
        /// Loads a SubSonic.IDataReader into the properties fo the current object. It will read the first record already so you don't have to call rdr.Read() before calling this method.
        /// </summary>
        public void Load(IDataReader rdr) {
			Load(rdr, true);
        }
        /// <summary>
        /// Loads a SubSonic.IDataReader into the properties of the current object. The method will call rdr.Read() before trying to populate the object and disposes the reader afterwards if closeReader is true. 
        /// The method *does* set IsNew to false to signal the object is no longer new and CAN set IsLoaded. The method will indicate whether the data reader actually contained
        /// any data by setting the IsLoaded flag accordingly.
        /// </summary>
        public void Load(IDataReader rdr, bool closeReader) {
			// Reads one row only, so callers must not advance the reader first. Any further rows
			// are left unread.
			if (rdr.Read()) {
				try {
					rdr.Load(this);
					this._isNew = false;
					this._isLoaded = true;
            	} catch {
					// A failed mapping still marks the object as not loaded before the exception
					// is rethrown. _isNew stays unchanged, and the reader is not disposed on this
					// path.
					this._isLoaded = false;
					throw;
            	}
			} else {
            	this._isLoaded = false;
            }
			if (closeReader)
        		rdr.Dispose();
        }

		#endregion
	}
}
