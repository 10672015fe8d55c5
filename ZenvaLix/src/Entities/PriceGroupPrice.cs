/*
 * Maps one price-group price row onto a SubSonic repository as an active record: the key
 * PriceGroupPriceId, plus ProductId, Price, DiscountPrice and PriceGroupId. Each instance picks
 * its repository in Init. When the provider's connection string is "test", it uses the one
 * class-wide in-memory TestRepository; otherwise it uses a SubSonicRepository over its own
 * database. Static query helpers get a fresh repository per call through GetRepo, which checks the
 * license first. Column setters record changed columns, so Update reaches the repository only when
 * something changed, and Save chooses Add or Update from the new flag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Repository;
using SubSonic.SqlGeneration.Schema;
using ZenvaLix.Licensing;

namespace ZenvaLix.Entities {
	public class PriceGroupPrice : IActiveRecord {
		private static IList<PriceGroupPrice> TestItems;
		/// <summary>
		/// Shared by every instance and by GetRepo in test mode, so items added through Setup are
		/// seen by all of them.
		/// </summary>
		private static TestRepository<PriceGroupPrice> _testRepo;
		public bool TestMode = false;

		private IRepository<PriceGroupPrice> _repo;
		/// <summary>
		/// Filled by the first Init and then reused by every instance; each column setter looks its
		/// column up here.
		/// </summary>
		private static  ITable tbl;
		private bool _isNew;
		private bool _isLoaded;
		/// <summary>
		/// Columns set since Init, each name at most once because every setter checks by name
		/// before adding.
		/// </summary>
		private List<IColumn> _dirtyColumns;
		private ZenvaLixDB _db;

		private static void SetTestRepo() {
			// Creates the test repository only when none exists, so repeated calls keep the same
			// one and its items.
			_testRepo = _testRepo ?? new TestRepository<PriceGroupPrice>(new ZenvaLixDB());
		}
		public void SetIsLoaded(bool isLoaded) {
			_isLoaded = isLoaded;
		}

		public static void ResetTestRepo() {
			// Nulling first forces SetTestRepo to build a new repository instead of keeping the
			// old one with its items.
			_testRepo = null;
			SetTestRepo();
		}
		public static void Setup(List<PriceGroupPrice> testlist) {
			SetTestRepo();
			// Assigns the caller's list itself, so later changes the caller makes to testlist are
			// visible through the repository.
			_testRepo._items = testlist;
		}
		public static void Setup(PriceGroupPrice item) {
			SetTestRepo();
			_testRepo._items.Add(item);
		}
		public static void Setup(int testItems) {
			SetTestRepo();
			// Each item goes through the parameterless constructor and runs Init against
			// ZenvaLixDB.Instance; zero or a negative count adds nothing.
			for(int i = 0; i < testItems; i++)
			{
				PriceGroupPrice item = new PriceGroupPrice();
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
			return _dirtyColumns.Count>0;
		}
		public List<IColumn> GetDirtyColumns()
		{
			return _dirtyColumns;
		}
		
		public PriceGroupPrice(string connectionString, string providerName)
		{
			// A null or empty connection string falls back to the shared ZenvaLixDB.Instance, and
			// providerName is then ignored.
			_db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
		}		
		void Init() {
			// Test mode depends only on the connection string equalling "test" in any letter case,
			// so "TEST" also matches.
			TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
			_dirtyColumns = new List<IColumn>();
			if (TestMode) {
				SetTestRepo();
				_repo = _testRepo;
			}
			else
				_repo = new SubSonicRepository<PriceGroupPrice>(_db);
			// Only the first instance fills the cached schema; later instances reuse it, even when
			// their database differs.
			if(tbl == null) {
				tbl = _repo.GetTable();
			}
			// An instance counts as new until Add, Save or a successful Load clears the flag.
			_isNew = true;
		}
		
		public PriceGroupPrice()
		{
			_db = ZenvaLixDB.Instance;
			Init();
		}
		public IList<IColumn> Columns { get { return tbl.Columns; } }
		

		public PriceGroupPrice(Expression<Func<PriceGroupPrice, bool>> expression) : this() {
			// Stores whether the repository found a row for the expression.
			_isLoaded = _repo.Load(this, expression);
		}
		static internal IRepository<PriceGroupPrice> GetRepo(string connectionString, string providerName) {
			// The license is checked on every static query path before any repository is built.
			LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
			if (string.IsNullOrEmpty(connectionString))
				db = new ZenvaLixDB();
			else
				db = new ZenvaLixDB(connectionString, providerName);
			IRepository<PriceGroupPrice> repo;
			if (db.TestMode) {
				SetTestRepo();
				repo = _testRepo;
			}
			else
				repo = new SubSonicRepository<PriceGroupPrice>(db); 
			return repo;
		}
		static internal IRepository<PriceGroupPrice> GetRepo()
		{
			return GetRepo("", "");
		}
		public static PriceGroupPrice SingleOrDefault(Expression<Func<PriceGroupPrice, bool>> expression) {
			var repo = GetRepo();
			var results = repo.Find(expression);
			PriceGroupPrice single = null;
			// Takes the first match and marks it loaded; further matches are ignored without
			// error, and no match returns null.
			if(results.Count() > 0){
				single = results.ToList()[0];
				single.SetIsLoaded(true);
				}
			return single;
			}
		public static PriceGroupPrice SingleOrDefault(Expression<Func<PriceGroupPrice, bool>> expression, string connectionString, string providerName) {
			var repo = GetRepo(connectionString, providerName);
			var results = repo.Find(expression);
			PriceGroupPrice single = null;
			if(results.Count()>0){
			 single = results.ToList()[0];
				single.SetIsLoaded(true);
				}
			return single;
			
		}
		public static bool Exists(Expression<Func<PriceGroupPrice, bool>> expression, string connectionString, string providerName) {
			// Applies the predicate with Any to the full queryable from All, so the query provider
			// evaluates it.
			return All(connectionString, providerName).Any(expression);
		}
		public static bool Exists(Expression<Func<PriceGroupPrice, bool>> expression) {
			return All().Any(expression);
		}
		public static IList<PriceGroupPrice> Find(Expression<Func<PriceGroupPrice, bool>> expression) {
			var repo = GetRepo();
			return repo.Find(expression).ToList();
		}
		public static IList<PriceGroupPrice> Find(Expression<Func<PriceGroupPrice, bool>> expression, string connectionString, string providerName) {
			var repo = GetRepo(connectionString, providerName);
			return repo.Find(expression).ToList();
		}
		public static IQueryable<PriceGroupPrice> All(string connectionString, string providerName) {
			return GetRepo(connectionString, providerName).GetAll();
		}

		public static IQueryable<PriceGroupPrice> All() {
			return GetRepo().GetAll();
		}
		public static PagedList<PriceGroupPrice> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
			 return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}

		public static PagedList<PriceGroupPrice> GetPaged(string sortBy, int pageIndex, int pageSize) {
			return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
		}
		public static PagedList<PriceGroupPrice> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
			 return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}

		public static PagedList<PriceGroupPrice> GetPaged(int pageIndex, int pageSize) {
			return GetRepo().GetPaged(pageIndex, pageSize);
		}
		public string KeyName() { return "PriceGroupPriceId"; }
		public object KeyValue() { return this.PriceGroupPriceId; }
		/// <summary>
		/// Null and DBNull leave the key unchanged. Any other value is converted to int and goes
		/// through the setter, so the key column is marked dirty.
		/// </summary>
		public void SetKeyValue(object value) {  if(value != null && value!=DBNull.Value) {this.PriceGroupPriceId = value.ChangeTypeTo<int>(); }}
		
		public override string ToString()
		{
			// Shows the product id, not the key, so two different records can print the same text.
			return this.ProductId.ToString();
		}

		public override bool Equals(object obj)
		{
			// Two records are equal when their keys are equal, whatever their other fields hold; a
			// null argument is not equal.
			if(obj != null && obj.GetType() == typeof(PriceGroupPrice))
			{
				PriceGroupPrice compare = (PriceGroupPrice)obj;
				return object.Equals(compare.KeyValue(), this.KeyValue());
			}
			// Any other type, including a subclass, falls back to reference equality.
			return base.Equals(obj);
		}

		public string DescriptorValue()
		{
			return this.ProductId.ToString();
		}

		public string DescriptorColumn() {
			return "ProductId";
		}
		public static string GetKeyColumn() {
			return "PriceGroupPriceId";
		}
		public static string GetDescriptorColumn() {
			return "ProductId";
		}
		public IQueryable<PriceGroup> PriceGroups{
			get{
				IRepository<PriceGroup> repo = ZenvaLix.Entities.PriceGroup.GetRepo();
				// Builds a new query from a fresh repository on each access, filtered by this
				// record's current PriceGroupId.
				return repo.GetAll().Where(items => items.PriceGroupId == _PriceGroupId);
			}
		}
		
		public IQueryable<Product> Products{
			get{
				IRepository<Product> repo = ZenvaLix.Entities.Product.GetRepo();
				return repo.GetAll().Where(items => items.ProductId == _ProductId);
			}
		}
		
		#region Columns
		
		int _PriceGroupPriceId;
		public int PriceGroupPriceId{
			get{return _PriceGroupPriceId;}
			set {
				_PriceGroupPriceId = value;
				// Stores the value, then marks the column dirty once. A name missing from the
				// cached schema is not added, so setting only that column leaves IsDirty false.
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "PriceGroupPriceId");
				if (col != null && !_dirtyColumns.Any(x=>x.Name == col.Name))
					_dirtyColumns.Add(col);
				}
		}
		int _ProductId;
		public int ProductId{
			get{return _ProductId;}
			set {
				_ProductId = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductId");
				if (col != null && !_dirtyColumns.Any(x=>x.Name == col.Name))
					_dirtyColumns.Add(col);
				}
		}
		Nullable<decimal> _Price;
		public Nullable<decimal> Price{
			get{return _Price;}
			set {
				_Price = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Price");
				if (col != null && !_dirtyColumns.Any(x=>x.Name == col.Name))
					_dirtyColumns.Add(col);
				}
		}
		Nullable<decimal> _DiscountPrice;
		public Nullable<decimal> DiscountPrice{
			get{return _DiscountPrice;}
			set {
				_DiscountPrice = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "DiscountPrice");
				if (col != null && !_dirtyColumns.Any(x=>x.Name == col.Name))
					_dirtyColumns.Add(col);
				}
		}
		int _PriceGroupId;
		public int PriceGroupId{
			get{return _PriceGroupId;}
			set {
				_PriceGroupId = value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "PriceGroupId");
				if (col != null && !_dirtyColumns.Any(x=>x.Name == col.Name))
					_dirtyColumns.Add(col);
				}
		}
		
		#endregion
		

		public DbCommand GetUpdateCommand()
			{
			if (TestMode) {
				// In test mode an empty command from the provider is returned instead of generated
				// SQL; the insert and delete builders below do the same.
				return _db.DataProvider.CreateCommand();
			}
			return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
			}
		public DbCommand GetInsertCommand()
			{
				if (TestMode) {
					return _db.DataProvider.CreateCommand();
				}
				return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
			}
		public DbCommand GetDeleteCommand()
			{
				if (TestMode) {
					return _db.DataProvider.CreateCommand();
				}
				return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
			}
		public void Update() {
			Update(_db.DataProvider);
		}
		public void Update(IDataProvider provider) {
			// When no setter has run since Init, nothing is sent to the repository.
			if (_dirtyColumns.Count > 0)
					_repo.Update(this, provider);
			}

		public void Add() {
			Add(_db.DataProvider);
		}
		public void Add(IDataProvider provider) {
				// The repository's return value becomes the key, so after Add, PriceGroupPriceId
				// holds the value assigned on insert.
				SetKeyValue(_repo.Add(this, provider));
				_isNew = false;
			}

		public void Save() {
			Save(_db.DataProvider);
		}
		public void Save(IDataProvider provider) {
			if (_isNew)
				Add(provider);
			else
				Update(provider);
			// After any Save the record is no longer new, so a second Save goes to Update.
			_isNew = false;
		}
		public void Delete(IDataProvider provider) {
			// Deletes through the instance repository by the current key value.
			_repo.Delete(KeyValue());
		}
		public void Delete() {
			Delete(_db.DataProvider);
		}
		public static void Delete(Expression<Func<PriceGroupPrice, bool>> expression) {
			var repo = GetRepo();
			// Gets its repository from GetRepo with no connection string, so it targets the
			// default database or, in test mode, the shared test repository.
			repo.DeleteMany(expression);
		}
		/// <summary>
		/// Loads a record from an IDataReader
		/// </summary>
		public void Load(IDataReader rdr) {
			Load(rdr, true);
		}

		/// <summary>
		/// Loads a record from an IDataReader
		/// </summary>
		public void Load(IDataReader rdr, bool closeReader) {
	                // Reads only the first row; with no row, the record is marked not loaded and
	                // its fields are left unchanged.
	                if(rdr.Read()) {
	                    try {
	                        rdr.Load(this);
							_isNew = false;
							_isLoaded = true;
						} catch { _isLoaded = false; throw; }
				} else _isLoaded = false;

				// With closeReader false the caller keeps ownership of the reader and must dispose
				// it.
				if (closeReader)
					rdr.Dispose();
		}
	}
}
