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
	/// Table: AmountOffUnitAward
	/// Primary Key: AmountOffUnitAwardId
	/// </summary>
	// ReSharper disable InconsistentNaming
	[SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_AmountOffUnitAward")]
	public class AmountOffUnitAward: IActiveRecord { 
			
		#region ' Class level variable declarations '
		/// <summary>
		/// TestItems is declared but this class never reads or writes it; the in-memory store used
		/// in test mode is _testRepo.
		/// </summary>
		static IList<AmountOffUnitAward> TestItems;
		/// <summary>
		/// One test repository is shared by every instance and every static call of this type, so
		/// items set up in one test stay visible until ResetTestRepo runs.
		/// </summary>
		static TestRepository<AmountOffUnitAward> _testRepo;
		
		public bool TestMode = false;
		IRepository<AmountOffUnitAward> _repo;
		/// <summary>
		/// The table schema is cached once per type from the first repository that builds an
		/// instance, so later instances reuse that schema.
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
			_testRepo = _testRepo ?? new TestRepository<AmountOffUnitAward>(new ZenvaLixDB());
		}
		
		// ReSharper disable InconsistentNaming
		public static void ResetTestRepo(){
			// Clearing the field first forces SetTestRepo to build a fresh, empty repository.
			_testRepo = null;
			SetTestRepo();
		}
		
		// ReSharper restore InconsistentNaming

		public static void Setup(List<AmountOffUnitAward> testlist){
			SetTestRepo();
			// The caller's list itself becomes the repository's store, so later changes to it show
			// through to queries.
			_testRepo._items = testlist;
		}

		public static void Setup(AmountOffUnitAward item)
		{
			SetTestRepo();
			_testRepo._items.Add(item);
		}
		/// <summary>
		/// Adds the given number of blank, new awards; zero or a negative count adds nothing.
		/// </summary>
		public static void Setup(int testItems)
		{
		    SetTestRepo();
			for (int i = 0; i < testItems; i++)
			{
			    var item = new AmountOffUnitAward();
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
		/// A null or empty connection string uses the shared ZenvaLixDB.Instance; otherwise both arguments are used.
		/// </summary>
		public AmountOffUnitAward(string connectionString, string providerName)
        {
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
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
				_repo=new SubSonicRepository<AmountOffUnitAward>(_db);
			}			
			
			// The schema must be in place before any setter runs, since each setter looks up its
			// column in tbl.
			if(tbl==null)
				tbl = _repo.GetTable();
				
			// A new instance counts as unsaved, so the first Save inserts.
			_isNew=true;
		}
		
		public AmountOffUnitAward(){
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

		public AmountOffUnitAward(Expression<Func<AmountOffUnitAward, bool>> expression):this(){
			// Runs after the parameterless constructor has prepared _repo and tbl, so the
			// repository can fill this instance.
			_isLoaded = _repo.Load(this,expression); 
		}
		#endregion


        #region OPF stuff
        /// <summary>
        /// Each static query checks the licence and builds a fresh database object per call.
        /// </summary>
        internal static IRepository<AmountOffUnitAward> GetRepo(string connectionString, string providerName)
        {
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            
            ZenvaLixDB db;
            
            // An empty or null connection string uses the default ZenvaLixDB configuration, and
            // providerName is ignored.
            if (string.IsNullOrEmpty(connectionString))
            {
                db = new ZenvaLixDB();
            }
            else
            {
                db = new ZenvaLixDB(connectionString, providerName);
            }
            
            IRepository<AmountOffUnitAward> repo;
            if (db.TestMode)
            {
                SetTestRepo();
                repo = _testRepo;
            }
            else
            {
                repo = new SubSonicRepository<AmountOffUnitAward>(db);
            }
            return repo;
        }

        internal static IRepository<AmountOffUnitAward> GetRepo()
        {
            return GetRepo("", "");
        }

        public static AmountOffUnitAward SingleOrDefault(Expression<Func<AmountOffUnitAward, bool>> expression)
        {
            IRepository<AmountOffUnitAward> repo = GetRepo();
            var results = repo.Find(expression);
            AmountOffUnitAward single = null;
            // The query is enumerated twice; only the first match is returned when several exist,
            // and none gives null.
            if (results.Count() > 0)
            {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }

        public static AmountOffUnitAward SingleOrDefault(Expression<Func<AmountOffUnitAward, bool>> expression, string connectionString, string providerName)
        {
            IRepository<AmountOffUnitAward> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            AmountOffUnitAward single = null;
            if (results.Count() > 0)
            {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }

        public static bool Exists(Expression<Func<AmountOffUnitAward, bool>> expression, string connectionString, string providerName)
        {
            // The expression is applied over the whole GetAll query.
            return All(connectionString, providerName).Any(expression);
        }

        public static bool Exists(Expression<Func<AmountOffUnitAward, bool>> expression)
        {
            return All().Any(expression);
        }
        
        public static IList<AmountOffUnitAward> Find(Expression<Func<AmountOffUnitAward, bool>> expression)
        {
            IRepository<AmountOffUnitAward> repo = GetRepo();
            return repo.Find(expression).ToList();
         
        }

        public static IList<AmountOffUnitAward> Find(Expression<Func<AmountOffUnitAward, bool>> expression, string connectionString, string providerName)
        {
            IRepository<AmountOffUnitAward> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();

        }

        public static IQueryable<AmountOffUnitAward> All(string connectionString, string providerName)
        {
             return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<AmountOffUnitAward> All()
        {
             return GetRepo().GetAll();
        }

		public static PagedList<AmountOffUnitAward> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
		{
			return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}
		
		public static PagedList<AmountOffUnitAward> GetPaged(string sortBy, int pageIndex, int pageSize)
		{
			return GetRepo().GetPaged(sortBy, pageIndex, pageSize);		
		}

		public static PagedList<AmountOffUnitAward> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
		{
		    return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
		
		public static PagedList<AmountOffUnitAward> GetPaged(int pageIndex, int pageSize)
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
            return "AmountOffUnitAwardId";
		}
		/// <summary>
		/// The key values method is a mandatory method required by SubSonic.
		/// </summary>
		/// <returns>A string representation of the table's primary key value.</returns>
		// ReSharper disable InconsistentNaming
		public object KeyValue()
		// ReSharper restore InconsistentNaming
		{
			return AmountOffUnitAwardId;
		}
		
		// ReSharper disable InconsistentNaming
		public void SetKeyValue(object value)
		// ReSharper restore InconsistentNaming
		{
			if (value != null && value!=DBNull.Value)
            {
                // The key returned on insert may come back as another numeric type, so it is
                // converted to int first.
                var convertedValue = value.ChangeTypeTo<int>();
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
            // A decimal is never null, so this always gives a string; for example 2.50m gives
            // "2.50" under the current culture.
            return AmountOff.ToString();
        }
		#endregion
        
        #region ' Equals '
        public override bool Equals(object obj)
        {
            // A null argument is not equal; two awards are equal when their
            // keys match, so unsaved ones with key 0 compare equal.
            if (obj != null && obj.GetType() == typeof(AmountOffUnitAward))
                {
                    AmountOffUnitAward compare = (AmountOffUnitAward)obj;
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
			return AmountOff.ToString(); 
		}

		/// <summary>
		/// The DescriptorColumn is a mandatory method required by SubSonic.
		/// </summary>
		/// <returns>A string representation of the table's human readable column name.</returns>
		// ReSharper disable InconsistentNaming
		public string DescriptorColumn()
		// ReSharper restore InconsistentNaming
		{
			return "AmountOff";
		}

		/// <summary>
		/// The GetKeyColumn is a static method returning the key column.
		/// </summary>
		/// <returns>A static string representation of the table's primary key column name.</returns>
		// ReSharper disable InconsistentNaming
        public static string GetKeyColumn()
		    // ReSharper restore InconsistentNaming
		{
            return "AmountOffUnitAwardId";
		}

        /// <summary>
		/// The GetDescriptorColumn is a static method returning the descriptor column.
		/// </summary>
		/// <returns>A static string representation of the table's human readable column name.</returns>
		// ReSharper disable InconsistentNaming
        public static string GetDescriptorColumn()
		    // ReSharper restore InconsistentNaming
        {
            return "AmountOff";
        }
		#endregion

		#region ' Foreign Keys '

		public IQueryable<Award> Awards
		{
            get
            {
				var rep = Award.GetRepo();
				// Matches Award rows whose AwardId equals this award's key, and queries again on
				// every read.
				return rep.GetAll().Where(items => items.AwardId == _AmountOffUnitAwardId);
			}
		}
		#endregion


		#region ' Columns '
		
		// ReSharper disable InconsistentNaming
		public int AmountOffUnitAwardId 
		// ReSharper restore InconsistentNaming
        {
			get { return _AmountOffUnitAwardId; }
            set
            {
                _AmountOffUnitAwardId = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "AmountOffUnitAwardId");
                // Each column is recorded at most once; the list is never cleared in this class,
                // even after Save.
                if (col != null && !_dirtyColumns.Any(x=>x.Name==col.Name))
							_dirtyColumns.Add(col); 
            }
        }
		
		int _AmountOffUnitAwardId;
  		// ReSharper disable InconsistentNaming
		public decimal AmountOff 
		// ReSharper restore InconsistentNaming
        {
			get { return _AmountOff; }
            set
            {
                _AmountOff = value;
                // The amount is stored as a decimal, so a value such as 0.10 keeps its exact value
                // instead of picking up binary rounding.
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "AmountOff");
                if (col != null && !_dirtyColumns.Any(x=>x.Name==col.Name))
							_dirtyColumns.Add(col); 
            }
        }
		
		decimal _AmountOff;
  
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
			// With no assigned columns, the update is skipped.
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
			 // Writing back the new key lets later Update and Delete calls reach the inserted row.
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
            // Save decides by the new flag alone, so marking a loaded award new again causes a
            // second insert.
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
		    // The provider argument is not passed on; deletion always uses this instance's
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
		public static void Delete(Expression<Func<AmountOffUnitAward, bool>> expression)
		{
			IRepository<AmountOffUnitAward> repo = GetRepo();
			repo.DeleteMany(expression);
		}
		#endregion

        #region ' Shared Readers '
        public void Load(IDataReader rdr){
           Load(rdr,true);
        }
		
		public void Load(IDataReader rdr, bool closeReader) {
			// Only the first row is read; an empty reader leaves the award unchanged and not
			// loaded.
			if (rdr.Read())
			{
				try {
					rdr.Load(this);
					_isNew = false;
					_isLoaded = true;
				}
				catch {
					// A failed mapping marks the record as not loaded and throws the error again,
					// leaving the reader open.
					_isLoaded = false;
					throw;
				}
			}
            else
			{
			    _isLoaded = false;
			}
            // When closeReader is true, the reader is disposed even when no row was found.
            if (closeReader) rdr.Dispose();
    	}
    	#endregion

	}
}
