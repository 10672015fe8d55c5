/*
 * Maps one order property row (an integer id, an order id, an optional order line id, and a
 * Key/Value text pair) to an active-record object. Static methods get a repository from GetRepo
 * and use it to find, page, test and bulk-delete rows. Instance methods use the repository chosen
 * in Init to load, add, update and delete the row. Property setters record which columns changed,
 * and Update writes only when that list is non-empty. When the connection is in test mode, both
 * paths share one static in-memory TestRepository that the Setup overloads fill.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Collections.Generic;
using SubSonic.Repository;
using SubSonic.Extensions;


namespace ZenvaLix.Entities{
    public class OrderProperty: IActiveRecord {
		
		#region Built-in testing
		/// <summary>
		/// The test repository is static, so items added through Setup are seen by every
		/// OrderProperty in test mode until ResetTestRepo replaces it.
		/// </summary>
		static IList<OrderProperty> TestItems;
		private static TestRepository<OrderProperty> _testRepo;
		public bool TestMode=false;

		public void SetIsLoaded(bool isLoaded){
			_isLoaded=isLoaded;
		}
		
		static void SetTestRepo(){
			// Creates the test repository lazily, only when none exists yet, so repeated Setup
			// calls add to the same item list.
			_testRepo = _testRepo ?? new TestRepository<OrderProperty>(new ZenvaLixDB());
		}
		public static void ResetTestRepo(){
			_testRepo = null;
			SetTestRepo();
		}
		public static void Setup(List<OrderProperty> testlist){
			SetTestRepo();
			// Replaces the whole item list with the caller's list rather than appending to it.
			_testRepo._items=testlist;
		}
		
		public static void Setup(OrderProperty item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
		public static void Setup(int testItems) {
            SetTestRepo();
            // Adds the given number of blank items, each with default field values; zero or a
            // negative count adds nothing.
            for (int i = 0; i < testItems; i++) {
                OrderProperty item = new OrderProperty();
                _testRepo._items.Add(item);
            }
        }
		
		private IRepository<OrderProperty> _repo;
		#endregion

		/// <summary>
		/// Shared by all instances: the first instance initialised sets it from its repository's
		/// table schema, and every property setter looks up column names in it.
		/// </summary>
		private static ITable tbl;
		private bool _isNew;
		private bool _isLoaded;
		private List<IColumn> _dirtyColumns;
		private ZenvaLixDB _db;

		public bool IsNew(){
			return _isNew;
		}			
		
		public void SetIsNew(bool isNew) {
			_isNew = isNew;
		}

        public bool IsLoaded(){
			return _isLoaded;
		}
		
		public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns(){
			return _dirtyColumns;
		}
		
		public OrderProperty(string connectionString, string providerName) {
            // An empty or null connection string falls back to the shared ZenvaLixDB.Instance
            // instead of creating a new database object.
            _db = string.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
			Init();
        }

        private void Init() {
            // Test mode is on only when the connection string is literally "test", compared
            // without regard to case.
            TestMode = _db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
             if(TestMode) {
                SetTestRepo();
                _repo = _testRepo;
            }else{     
                _repo = new SubSonicRepository<OrderProperty>(_db);
            }
            
            if (tbl == null){
                tbl = _repo.GetTable();
            }            
            
            // Every new object starts as new, so Save inserts it unless a load or query later
            // clears the flag.
            _isNew=true;
        }

        public OrderProperty() : this(null,null) { }
		
		public IList<IColumn> Columns {
			get{
				return tbl.Columns;
			}
		}

		public OrderProperty(Expression<Func<OrderProperty, bool>> expression) : this () {
            // Records whether the repository found a row matching the expression and filled this
            // object from it.
            _isLoaded = _repo.Load(this,expression);
		}
		internal static IRepository<OrderProperty> GetRepo(string connectionString, string providerName){
			// Runs before every static repository lookup, ahead of choosing between the test and
			// database repositories.
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			
			ZenvaLixDB db;
			if(string.IsNullOrEmpty(connectionString)){
				db = new ZenvaLixDB();
			}else{
				db = new ZenvaLixDB(connectionString,providerName);
			}
			IRepository<OrderProperty> _repo;
			if (db.TestMode) {
				SetTestRepo ();
				_repo = _testRepo;
			} else {
				_repo = new SubSonicRepository<OrderProperty> (db);
			}
			return _repo;
		}
		internal static IRepository<OrderProperty> GetRepo(){
			return GetRepo(null,null);
		}
		
		public static OrderProperty SingleOrDefault(Expression<Func<OrderProperty, bool>> expression) {
            IRepository<OrderProperty> _repo = GetRepo();
			IQueryable<OrderProperty> results = _repo.Find(expression);
			OrderProperty single = null;
			// Takes the first match even when several rows match, and returns null when none do.
			// For example, two matching rows give back only the first one, marked as loaded and
			// not new.
			if(results.Count()>0){
				single = results.ToList<OrderProperty>()[0];
            	single.SetIsLoaded(true);
            	single.SetIsNew(false);
			}
			return single;
        }
        public static OrderProperty SingleOrDefault(Expression<Func<OrderProperty, bool>> expression, string connectionString, string providerName) {
			IRepository<OrderProperty> _repo = GetRepo(connectionString, providerName);
			IQueryable<OrderProperty> results = _repo.Find(expression);
			OrderProperty single = null;
			if(results.Count()>0){
				single = results.ToList<OrderProperty>()[0];
            	single.SetIsLoaded(true);
            	single.SetIsNew(false);
			}
			return single;
        }
		
		public static bool Exists(Expression<Func<OrderProperty, bool>> expression, string connectionString, string providerName){
			// Checks the expression against the full queryable from All rather than fetching a
			// single row.
			return OrderProperty.All(connectionString, providerName).Any(expression);
		}
		
		public static bool Exists(Expression<Func<OrderProperty, bool>> expression){
			return OrderProperty.All().Any(expression);
		}
		
		public static IList<OrderProperty> Find(Expression<Func<OrderProperty, bool>> expression) {
            IRepository<OrderProperty> _repo = GetRepo();
			// Runs the query at once and returns a materialised list.
			return _repo.Find(expression).ToList();
        }
        public static IList<OrderProperty> Find(Expression<Func<OrderProperty, bool>> expression, string connectionString, string providerName) {
            IRepository<OrderProperty> _repo = GetRepo(connectionString, providerName);
			return _repo.Find(expression).ToList();
        }
		
		public static IQueryable<OrderProperty> All(string connectionString, string providerName) {
			return GetRepo(connectionString, providerName).GetAll();
		}
		
		public static IQueryable<OrderProperty> All(){
			return GetRepo().GetAll();
		}
		
		public static PagedList<OrderProperty> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName){
			return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}
		public static PagedList<OrderProperty> GetPaged(string sortBy, int pageIndex, int pageSize){
			return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
		}
		
		public static PagedList<OrderProperty> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName){
			return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
		public static PagedList<OrderProperty> GetPaged(int pageIndex, int pageSize){
			return GetRepo().GetPaged(pageIndex, pageSize);
		}		
		

		public string KeyName(){
			return "OrderPropertyId"; 
		}
		
		public object KeyValue(){
			return this.OrderPropertyId;
		}
		
		public void SetKeyValue(object value){
			if(value!=null && value!=DBNull.Value){
				// Converts the key returned by the repository, for example a boxed decimal or
				// long, to an int before setting it. The property is found by reflection through
				// the name from KeyName. Null or DBNull leaves the current id unchanged.
				var settable=value.ChangeTypeTo<int>();
				this.GetType().GetProperty(this.KeyName()).SetValue(this,settable,null);
			}
		}

		#region Foreign Keys
		
    public IQueryable<PurchaseOrder> PurchaseOrders {
        get {
			var repo = PurchaseOrder.GetRepo();
			// Matches purchase orders on their OrderId against this row's OrderId.
			return repo.GetAll().Where(items => items.OrderId == _OrderId);
        }
    }
    public IQueryable<OrderLine> OrderLines {
        get {
			var repo = OrderLine.GetRepo();
			// Filters order lines by comparing their OrderLineId with this row's nullable
			// OrderLineId.
			return repo.GetAll().Where(items => items.OrderLineId == _OrderLineId);
        }
    }
    #endregion

		#region ' Public properties '
		private int _OrderPropertyId;
		private int _OrderId;
		private Int32? _OrderLineId;
		private string _Key;
		private string _Value;

        public  int OrderPropertyId {
            get { return _OrderPropertyId; }
            set { {
					_OrderPropertyId = value;
					//if an error occurs on this line, turn on Dirty tracking for the project
					var col=tbl.Columns.SingleOrDefault(x => x.Name == "OrderPropertyId");
					if(col!=null){
						if(!(_dirtyColumns.Any(x=>x.Name==col.Name)))
							_dirtyColumns.Add(col);
					}
				   				}}}
        /// <summary>
		/// Foreign OrderId
		/// </summary>
        public  int OrderId {
            get { return _OrderId; }
            set { {
					_OrderId = value;
					//if an error occurs on this line, turn on Dirty tracking for the project
					var col=tbl.Columns.SingleOrDefault(x => x.Name == "OrderId");
					if(col!=null){
						if(!(_dirtyColumns.Any(x=>x.Name==col.Name)))
							_dirtyColumns.Add(col);
					}
				   				}}}
        /// <summary>
		/// Foreign OrderLineId
		/// </summary>
        public  Int32? OrderLineId {
            get { return _OrderLineId; }
            set { {
					_OrderLineId = value;
					//if an error occurs on this line, turn on Dirty tracking for the project
					var col=tbl.Columns.SingleOrDefault(x => x.Name == "OrderLineId");
					if(col!=null){
						if(!(_dirtyColumns.Any(x=>x.Name==col.Name)))
							_dirtyColumns.Add(col);
					}
				   				}}}
        public  string Key {
            get { return _Key; }
            set { {
					_Key = value;
					//if an error occurs on this line, turn on Dirty tracking for the project
					var col=tbl.Columns.SingleOrDefault(x => x.Name == "Key");
					if(col!=null){
						if(!(_dirtyColumns.Any(x=>x.Name==col.Name)))
							_dirtyColumns.Add(col);
					}
				   				}}}
        public  string Value {
            get { return _Value; }
            set { {
					_Value = value;
					//if an error occurs on this line, turn on Dirty tracking for the project
					var col=tbl.Columns.SingleOrDefault(x => x.Name == "Value");
					if(col!=null){
						if(!(_dirtyColumns.Any(x=>x.Name==col.Name)))
							_dirtyColumns.Add(col);
					}
				   				}}}
        #endregion

		public DbCommand GetUpdateCommand(){
			if(TestMode){
				// In test mode the command is a bare command from the provider, so no SQL is built
				// from this object.
				return _db.DataProvider.CreateCommand();
			}
			return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
		}
		public DbCommand GetInsertCommand(){
			if(TestMode){
				return _db.DataProvider.CreateCommand();
			}
			return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();

		}
		public DbCommand GetDeleteCommand(){
			if(TestMode){
				return _db.DataProvider.CreateCommand();
			}
			return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
		}	
        #region ' Update/Insert/Save/Destory/Validate '
        public void Update() {
            Update(_db.DataProvider);
        }
        public void Update(IDataProvider provider){
            // With no dirty columns the repository is never called, so saving an unchanged loaded
            // object does nothing.
            if(_dirtyColumns.Count>0){
				_repo.Update(this,provider);
			}
        }
        public void Add() {
            Add(_db.DataProvider);
        }
        public void Add(IDataProvider provider){
            // Adds the row, then copies the key the repository returns back into OrderPropertyId,
            // so the object then refers to its stored row.
            SetKeyValue(_repo.Add(this,provider));
            _isNew=false;
        }
        public void Save() {
            Save(_db.DataProvider);
        }
        public void Save(IDataProvider provider){
            // Chooses an insert or an update from the new flag. Afterwards the flag is cleared on
            // both paths, so a second Save updates instead of inserting again.
            if(_isNew){
                Add(provider);
            } else {
                Update(provider);
            }
			_isNew=false;
        }
        public void Delete(IDataProvider provider){
			// Deletes by this object's key value through the repository chosen in Init.
			_repo.Delete(this.KeyValue());
        }
        public void Delete() {
            this.Delete(_db.DataProvider);
        }
        public static void Delete(Expression<Func<OrderProperty, bool>> expression) {
			var repo=GetRepo();
			// Removes every row the expression matches in one repository call, using the default
			// connection.
			repo.DeleteMany(expression);
        }
        #endregion
        #region ' Typed Columns '
        
		public static string GetKeyColumn() {
            return "OrderPropertyId";
        }
		public string DescriptorValue() {
            // Uses the Key column as the row's display value.
            return this.Key.ToString();
        }
        public static string GetDescriptorColumn() {
            return "Key";
        }
		public string DescriptorColumn() {
            return "Key";
        }
        #endregion
		#region ' Comparison Overloads '
		public override string ToString() {
            // Falls back to an empty string when Key is null, so ToString never returns null.
            return Key ?? string.Empty;
        }
        
        public override bool Equals(object obj) {
			// Objects of exactly this type are equal when their key values are equal. For example,
			// two instances whose OrderPropertyId is 5 compare equal because the boxed ints are
			// compared by value. Any other object falls back to reference equality.
			if(obj != null && obj.GetType() == typeof(OrderProperty)){
				OrderProperty compare=(OrderProperty)obj;
				return object.Equals(compare.KeyValue(), this.KeyValue());
			}else{
				return base.Equals(obj);
			}
        }
		#endregion	

		#region ' Load from reader '
		public void Load(IDataReader rdr){
		    Load(rdr,true);
		}
		public void Load(IDataReader rdr,bool closeReader) {
		    // Reads at most one row. If the reader has no row, the object is marked as not loaded
		    // and its fields are left untouched.
		    if(rdr.Read()) {
		        try {
		                rdr.Load(this);

                        _isNew=false;
                        _isLoaded=true;
		        } catch {
		            // A failed fill clears the loaded flag before the exception is rethrown to the
		            // caller.
		            _isLoaded=false;
		            throw;
		        }
		    }else{
		        _isLoaded=false;
		    }
		    // The one-argument overload passes true, so by default the reader is disposed after
		    // this single row.
		    if(closeReader)
		        rdr.Dispose();
		}
		#endregion
    }
}
