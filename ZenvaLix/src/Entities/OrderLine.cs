/*
 * Active-record entity for one order line row. Each instance tracks which mapped columns were set,
 * whether it is new and whether it was loaded, and it sends persistence through a repository
 * chosen in Init. When the shared ZenvaLixDB instance's connection string is "test", a static
 * in-memory TestRepository is used, and the static Setup methods seed it; otherwise a
 * SubSonicRepository is used. Static query helpers (SingleOrDefault, Find, All, GetPaged, Exists)
 * build a repository per call through GetRepo, which first calls
 * LicensingService.AuthenticateLicense. Save chooses Add or Update from the new flag, and the
 * string indexer reads and writes related OrderProperty rows by key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.Common;
using SubSonic.Extensions;
using SubSonic.Repository;
using SubSonic.Query;
using SubSonic.Schema;
using SubSonic.DataProviders;


namespace ZenvaLix.Entities{
	/// <summary>
	/// A class which represents the OrderLine table.
	/// </summary>
	public class OrderLine:IActiveRecord{
 		/// <summary>
 		/// Set in Init from the shared ZenvaLixDB.Instance connection string, so it does not depend
 		/// on strings passed to a constructor.
 		/// </summary>
 		public bool TestMode;		
		IRepository<OrderLine> _repo;
		private static IList<OrderLine> TestItems;
		/// <summary>
		/// Static and shared by every instance: it is filled from the first repository's GetTable
		/// and reused afterwards, so all property setters look up columns in that one table.
		/// </summary>
		static ITable tbl;
		
		bool _isNew;
		bool _isLoaded;
		/// <summary>
		/// Holds each column at most once, because the setters check by name before adding; Update
		/// does nothing while the list is empty.
		/// </summary>
		List<IColumn> _dirtyColumns;
		ZenvaLixDB _db=ZenvaLixDB.Instance;
		int _OrderLineId;
		int _OrderId;
		string _Sku;
		string _ProductName;
		decimal _Price;
		int _Quantity;
		DateTime _CreatedOn;
		decimal _Discount;
		decimal _VAT;
		decimal? _Total;
		decimal _VATRate;
		string _VariantSku;

		
		#region [ indexer property ]
		
		/// <summary>
		/// Keys match case-insensitively through GetOrderProperty; reading a key with no stored
		/// property yields null.
		/// </summary>
		public string this[string key]
		{
		    get
		    {
				var orderProperty = GetOrderProperty(key);
				if(orderProperty!=null)
					return orderProperty.Value;
				return null;
		    }
			set
		    {
				// A missing key creates a new OrderProperty bound to this line's current OrderId
				// and OrderLineId, so both ids should be set before assigning; every assignment
				// saves at once.
				var orderProperty = GetOrderProperty(key);
				if(orderProperty==null)
				{
					orderProperty = new OrderProperty{OrderId = this.OrderId, Key = key, OrderLineId = this.OrderLineId };
				}
				orderProperty.Value= value;
				orderProperty.Save();
			}
		}


        private OrderProperty GetOrderProperty(string key)
        {
            // Both sides are upper-cased before comparing, so "Color" and "COLOR" are the same
            // key, and SingleOrDefault throws if two stored properties collide that way.
            return this.OrderProperties.SingleOrDefault(x => string.Equals(x.Key.ToUpper(), key.ToUpper()));
        }

		#endregion
		#region [ Deep Delete Methods]
		
        public void DeepDelete()
        {
			// Properties matching both this line and its order are removed first, then the line
			// itself by key.
			OrderProperty.Delete(x => x.OrderLineId==this.OrderLineId && x.OrderId==this.OrderId);
			
           this.Delete();
        }
		#endregion
		#region [ indexer Property Load ]
		public void SetIsLoaded(bool isLoaded){
			this._isLoaded = isLoaded;
		}
		#endregion	
		
 		#region [ TestMode Methods ]
        #region [ Setup ]
        private static void SetTestRepo()
        {
			// Created once and reused, so seeded items persist across instances until
			// ResetTestRepo.
			_testRepo = _testRepo ?? new TestRepository<OrderLine>(new ZenvaLixDB());
		}
		
		public static void ResetTestRepo()
		{
			// Clearing first makes SetTestRepo build a fresh, empty repository, discarding earlier
			// seeds.
			_testRepo = null;
			SetTestRepo();
		}
		
		public  static void Setup(List<OrderLine>testlist)
        {
            SetTestRepo();
            // The list is stored by reference, so later changes to testlist show through the
            // repository.
            _testRepo._items = testlist;
        }
		
        public static void Setup(OrderLine item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }
		
        public static void Setup(int testItems)
        {
            SetTestRepo();
            for (int i = 0; i < testItems; i++)
            {
                // Each item runs Init, so it starts with default field values and _isNew true.
                var itm = new OrderLine();
                    _testRepo._items.Add(itm);
            }
        }
        #endregion

		static TestRepository<OrderLine> _testRepo;

		#endregion

        public bool IsNew()
        {
            return _isNew;
        }

        public void SetIsNew(bool isNew)
        {
            _isNew = isNew;
        }

        public bool IsLoaded(){
			return _isLoaded;
		}
		
        public bool IsDirty()
        {
            return this._dirtyColumns.Count > 0;
        }

        public List<IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }

        
		public OrderLine(string connectionString, string providerName){
			Init();
		}

		void  Init(){
			
			// The comparison ignores case, so "TEST" also selects test mode.
			TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
			
			_dirtyColumns = new List<IColumn>();
						
			if(TestMode){
				SetTestRepo();
				// In test mode every instance shares the one static repository.
				_repo=_testRepo;
			} else {
				_repo=new SubSonicRepository<OrderLine>(_db);
			}
			if(tbl==null){
				tbl=_repo.GetTable();
			}
            
			// Every instance starts new; loading paths clear this flag.
			_isNew=true;
		}
 
		public OrderLine()
		{
			Init();
		}
		#region Properties
 		
		public IList<IColumn> Columns
		{
			get	{ return tbl.Columns; }
		}
        #endregion
        #region Constructors

        public OrderLine(Expression<Func<OrderLine, bool>> expression) : this()
        {
            // Loading by expression fills this instance in place. A successful load clears
            // _isNew, so a later Save updates rather than inserts.
            _isLoaded= _repo.Load(this, expression);
            if(_isLoaded)
                _isNew=false;
        }
        #endregion
        #region Factory Methods

        /// <summary>
        /// An empty connection string selects the default ZenvaLixDB; otherwise one is built from
        /// both arguments. Test mode here comes from that database's TestMode, not from the
        /// instance flag Init computes.
        /// </summary>
        internal static IRepository<OrderLine> GetRepo(string connectionString, string providerName)
        {
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
        	        	
            ZenvaLixDB db;
            if(String.IsNullOrEmpty(connectionString))
                db = new ZenvaLixDB();
            else
               db= new ZenvaLixDB(connectionString, providerName);

			IRepository<OrderLine> rep;           
            if (db.TestMode)
            {
				SetTestRepo();
				rep = _testRepo;
            }
            else
                rep = new SubSonicRepository<OrderLine>(db);
            
			return rep;
		}

        internal static IRepository<OrderLine> GetRepo()
        {
            // Empty strings route to the default-database branch above.
            return GetRepo("", "");
        }

         
        public static OrderLine SingleOrDefault(Expression<Func<OrderLine, bool>> expression)
        {
            var repo = GetRepo();
            var results=repo.Find(expression);
			OrderLine single=null;
			// Only the first match is returned and any others are ignored; it is flagged loaded
			// and not new so a later Save updates it.
			if(results.Count() > 0){ 
             	single= results.ToList()[0];
				single.SetIsLoaded(true);
				single.SetIsNew(false);
			}
            return single;
        }
		public static OrderLine SingleOrDefault(Expression<Func<OrderLine, bool>> expression, string connectionString, string providerName)
        {
            var repo = GetRepo(connectionString, providerName);
            var results=repo.Find(expression);
			OrderLine single=null;
			if(results.Count() > 0){ 
             	single= results.ToList()[0];
				single.SetIsLoaded(true);
				single.SetIsNew(false);
			}
            return single;
        }
        
        public static bool Exists(Expression<Func<OrderLine, bool>> expression, string connectionString, string providerName)
        {
            // Any is composed onto the All query for the same connection, so no entity is
            // returned.
            return All(connectionString, providerName).Any(expression);
        }

 
        public static bool Exists(Expression<Func<OrderLine, bool>> expression)
        {
            return All().Any(expression);
        }
		
		public static IList<OrderLine> Find(Expression<Func<OrderLine, bool>> expression)
        {
            var repo = GetRepo();
            // ToList runs the query now, unlike All, which hands back a deferred IQueryable.
            return repo.Find(expression).ToList();
        }
        public static IList<OrderLine> Find(Expression<Func<OrderLine, bool>> expression, string connectionString, string providerName)
        {
			var repo = GetRepo(connectionString, providerName);
			return repo.Find(expression).ToList();
        }

        public static IQueryable<OrderLine> All(string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetAll();
        }

 
        public static IQueryable<OrderLine> All()
        {
            return GetRepo().GetAll();
        }


        public static PagedList<OrderLine> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
        {
            // sortBy is passed through unchanged to the repository's paging.
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

 
        public static PagedList<OrderLine> GetPaged(string sortBy, int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        
        public static PagedList<OrderLine> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
        }
        
        public static PagedList<OrderLine> GetPaged(int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        #endregion
        
        #region Misc Methods
        /// <summary>
        /// Must equal the key property's name, because SetKeyValue finds the property by this
        /// string through reflection.
        /// </summary>
        public string KeyName(){ return "OrderLineId"; }
        public Object KeyValue(){ return this.OrderLineId; }
        
        public void SetKeyValue(Object value)
        {
            // Null or DBNull leaves the key unchanged. Otherwise the value is converted to int and
            // set through the property, which also marks OrderLineId dirty; for example, a long 42
            // returned by an insert becomes 42.
            if (value != null && value!=DBNull.Value)
            {
                var settable = value.ChangeTypeTo<int>();
                this.GetType().GetProperty(this.KeyName()).SetValue(this, settable, null);
            }
        }
        public override string ToString()
        {
            // A null Sku yields an empty string rather than null.
            return this.Sku ?? String.Empty;
        }
        public override bool Equals(object obj)
        {
            // Only an exact OrderLine type compares by key, so two unsaved lines both holding key
            // 0 count as equal.
            if (obj != null && obj.GetType() == typeof(OrderLine))
            {
                var compareTo=(OrderLine)obj;
                return compareTo.KeyValue().Equals(this.KeyValue());
            }
            else
                return base.Equals(obj);
        }
        #endregion

		#region Misc Methods

        public string DescriptorValue()
        {
            return this.Sku.ToString();
        }
        
        public string DescriptorColumn()
        {
            return "Sku";
        }
        public static string GetKeyColumn()
        {
            return "OrderLineId";
        }
        public static string GetDescriptorColumn()
        {
            return "Sku";
        }
        #endregion
        #region Foreign Keys
        
		
		 public IQueryable<PurchaseOrder> PurchaseOrders {
			get
			{
				var repo = PurchaseOrder.GetRepo();			
				// The lambda reads _OrderId when the query runs, so changing OrderId before
				// enumerating changes the result.
				return repo.GetAll().Where(items => items.OrderId == this._OrderId);				
			}
		}
		
		
		public IQueryable<OrderProperty> OrderProperties {
			get
			{
				var repo = OrderProperty.GetRepo();			
				// The indexer and GetOrderProperty build on this query.
				return repo.GetAll().Where(items => items.OrderLineId == this._OrderLineId);				
			}
		}
		
		
		public IQueryable<Shipment> Shipments {
			get
			{
				var repo = Shipment.GetRepo();			
				return repo.GetAll().Where(items => items.OrderLineId == this._OrderLineId);				
			}
		}
		#endregion
		 
		#region Properties
			  
		public int OrderLineId {
		  get { return _OrderLineId; }
		  set
			{
				_OrderLineId=value;
				// Every setter follows this pattern: store the value, then mark the column dirty
				// once if the shared table has a column by that name. Assigning an unchanged value
				// still marks it dirty.
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderLineId");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public int OrderId {
		  get { return _OrderId; }
		  set
			{
				_OrderId=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "OrderId");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public string Sku {
		  get { return _Sku; }
		  set
			{
				_Sku=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Sku");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public string ProductName {
		  get { return _ProductName; }
		  set
			{
				_ProductName=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductName");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public decimal Price {
		  get { return _Price; }
		  set
			{
				_Price=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Price");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public int Quantity {
		  get { return _Quantity; }
		  set
			{
				_Quantity=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Quantity");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public DateTime CreatedOn {
		  get { return _CreatedOn; }
		  set
			{
				_CreatedOn=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "CreatedOn");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public decimal Discount {
		  get { return _Discount; }
		  set
			{
				_Discount=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Discount");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public decimal VAT {
		  get { return _VAT; }
		  set
			{
				_VAT=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "VAT");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public decimal? Total {
		  get { return _Total; }
		  set
			{
				// Total is nullable, so null is a valid value and is still recorded as a change.
				_Total=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "Total");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public decimal VATRate {
		  get { return _VATRate; }
		  set
			{
				_VATRate=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "VATRate");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}
		  
		public string VariantSku {
		  get { return _VariantSku; }
		  set
			{
				_VariantSku=value;
				IColumn col = tbl.Columns.SingleOrDefault(x => x.Name == "VariantSku");
				if(col!=null) {
					if(!_dirtyColumns.Any(x => x.Name == col.Name))
						_dirtyColumns.Add(col);
			    }
 			}
		}

        #endregion
        
        #region ActiveRecord methods
        public DbCommand GetUpdateCommand()
        {
            // In test mode no SQL is built; an empty command from the provider is returned
            // instead.
            if (TestMode)
                return _db.DataProvider.CreateCommand();

            // The update query is built from this entity using the shared database's provider.
            var update = this.ToUpdateQuery(_db.Provider);
            return update.GetCommand().ToDbCommand();
        }

		
        public DbCommand GetInsertCommand()
        {
            if (TestMode)
                return _db.DataProvider.CreateCommand();

            var insert = this.ToInsertQuery(_db.Provider);
            return insert.GetCommand().ToDbCommand();
        }

        public DbCommand GetDeleteCommand()
        {
            if (TestMode)
                return _db.DataProvider.CreateCommand();

            var delete = this.ToDeleteQuery(_db.Provider);
            return delete.GetCommand().ToDbCommand();
        }


        public void Update()
        {
            this.Update(_db.DataProvider);
        }

        public void Update(IDataProvider provider)
        {
            // A line with no recorded changes causes no repository call.
            if (_dirtyColumns.Count > 0)
            {
                _repo.Update(this, provider);
            }
        }
		public void Add()
        {
            this.Add(_db.DataProvider);
        }

		public void Add(IDataProvider provider)
        {
			// CreatedOn is overwritten with local time on every Add, replacing any earlier value,
			// and it becomes a dirty column.
			this.CreatedOn=DateTime.Now;
			var newKey=_repo.Add(this, provider);
			// The repository's returned key is written back so later Update and Delete calls
			// target the new row.
			this.SetKeyValue(newKey);
			_isNew=false;
		}
        
		public void Save()
        {
            this.Save(_db.DataProvider);
        }

        public void Save(IDataProvider provider)
        {
            if (_isNew)
                this.Add(provider);
            else
                this.Update(provider);
			// After either branch the instance counts as persisted, so a second Save updates.
			_isNew=false;
        }
        public void Delete(IDataProvider provider)
        {
            // Removal is by key value only, so OrderLineId must be set; only DeepDelete removes
            // OrderProperty rows.
            _repo.Delete(this.KeyValue());
        }
        
        public void Delete()
        {
            this.Delete(_db.DataProvider);
        }

        
		
        public static void Delete(Expression<Func<OrderLine, bool>> expression)
        {
            var repo = GetRepo();
            // Uses the default-database repository, whatever connection the caller's instances
            // came from.
            repo.DeleteMany(expression);
        }
        
        public void Load(IDataReader rdr)
        {
            Load(rdr, true);
        }
        
        public void Load(IDataReader rdr, bool closeReader)
        {
            // Only one row is read. When there is none, _isLoaded is false and _isNew keeps its
            // prior value.
            if(rdr.Read())
            {
                try
                {
                    rdr.Load(this);
                    _isNew = false;
					this._isLoaded = true;
                }
                catch
                {
					this._isLoaded = false;
					// Rethrowing leaves the loaded flag false, and the reader is not disposed on
					// this path because the throw skips the close below.
					throw;
                }
            }
            else{
				this._isLoaded = false;
			}
            // With closeReader false the caller keeps ownership of the reader and must dispose it.
            if(closeReader)
                rdr.Dispose();
        }
        #endregion
	}
}
