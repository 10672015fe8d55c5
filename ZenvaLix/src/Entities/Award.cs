/*
 * Maps rows of the zenvaLix_Award table to objects in the active-record manner. Each instance
 * holds its own database handle and repository, records which columns have been assigned, and
 * saves itself as an insert or an update depending on whether it is new. Static methods build a
 * fresh repository on each call and use it for finds, existence checks, paging and bulk deletes.
 * In test mode, instances and static queries share one static test repository, which the Setup
 * methods fill. The table schema is read once and cached statically, and every property setter
 * relies on it to record dirty columns.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using SubSonic.Extensions;

namespace ZenvaLix.Entities
{
    /// <summary>
    /// Maps the class to the zenvaLix_Award table name instead of one derived from the class name.
    /// </summary>
    [SubSonic.SqlGeneration.Schema.SubSonicTableNameOverride("zenvaLix_Award")]
    public class Award : SubSonic.Schema.IActiveRecord
    {
        private static System.Collections.Generic.IList<Award> TestItems;
        /// <summary>
        /// In test mode, every instance and every static query shares this repository. SetTestRepo
        /// creates it lazily, and it is kept until ResetTestRepo runs.
        /// </summary>
        private static SubSonic.Repository.TestRepository<Award> _testRepo;
        /// <summary>
        /// Init sets this from the connection string. When it is true, the Get*Command methods
        /// return empty commands and the instance uses the shared test repository.
        /// </summary>
        public bool TestMode;
        private SubSonic.Repository.IRepository<Award> _repo;
        /// <summary>
        /// Holds the schema from whichever repository Init builds first. Property setters look
        /// columns up in it, so it must be filled before any setter runs; each constructor ensures
        /// this through Init.
        /// </summary>
        private static SubSonic.Schema.ITable tbl;
        private bool _isNew;
        private bool _isLoaded;
        /// <summary>
        /// Holds the columns assigned since construction, one entry per column name. Update writes
        /// nothing while this list is empty.
        /// </summary>
        private System.Collections.Generic.List<SubSonic.Schema.IColumn> _dirtyColumns;
        private ZenvaLixDB _db;
        private int _AwardId;
        private int _CampaignItemId;
        private string _Name;
        
        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        }
        private static void SetTestRepo()
        {
            // An existing test repository is kept, so items added by earlier Setup calls survive
            // later calls.
            _testRepo = _testRepo ?? new SubSonic.Repository.TestRepository<Award>(new ZenvaLixDB());
        }
        public static void ResetTestRepo()
        {
            // Dropping the reference first forces SetTestRepo to build a new repository, so items
            // from earlier Setup calls are no longer reachable through it.
            _testRepo = null;
            SetTestRepo();
        }
        public static void Setup(System.Collections.Generic.List<Award> testlist)
        {
            SetTestRepo();
            // Replaces the repository's item list with the caller's list object itself, so later
            // changes to that list show up in queries.
            _testRepo._items = testlist;
        }
        
        public static void Setup(Award item)
        {
            SetTestRepo();
            _testRepo._items.Add(item);
        }

        public static void Setup(int testItems)
        {
            SetTestRepo();
            // Adds testItems default awards. A count of zero or less adds nothing.
            for (int i = 0; i < testItems; i++)
            {
                var item = new Award();
                _testRepo._items.Add(item);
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

        public bool IsDirty()
        {
            return _dirtyColumns.Count > 0;
        }

        public System.Collections.Generic.List<SubSonic.Schema.IColumn> GetDirtyColumns()
        {
            return _dirtyColumns;
        }

        public Award(string connectionString, string providerName)
        {
            // A null or empty connection string falls back to the shared default database, and
            // providerName is then ignored.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init()
        {
            // Only the exact text "test", in any letter case, turns on test mode. For example,
            // "TEST" matches but "test;x" does not.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", System.StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new System.Collections.Generic.List<SubSonic.Schema.IColumn>();
            if (TestMode)
            {                
                SetTestRepo();
                _repo = _testRepo;
            }
            else
                _repo = new SubSonic.Repository.SubSonicRepository<Award>(_db);

            // Only the first instance reads the schema. Later instances reuse it even when their
            // own repository points at another database.
            if (tbl == null)
                tbl = _repo.GetTable();

            // Every fresh object starts out as new, so its first Save inserts rather than updates.
            _isNew = true;
        }
        
        public Award()
        {
            _db = ZenvaLixDB.Instance;            
            Init();
        }

        public System.Collections.Generic.IList<SubSonic.Schema.IColumn> Columns
        {
            get
            {
                return tbl.Columns;
            }
        }

        public Award(System.Linq.Expressions.Expression<System.Func<Award, bool>> expression):this()
        {
            // This chains the default constructor, so the lookup always uses the default database.
            // Load's result tells whether a matching row was copied into this object.
            _isLoaded = _repo.Load(this, expression);
        }
        
        internal static SubSonic.Repository.IRepository<Award> GetRepo(string connectionString, string providerName)
        {
		    // This runs before every static repository is built, so each static query passes
		    // through it first.
		    ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ZenvaLixDB db;
            // Unlike the instance constructor, an empty connection string here creates a new
            // database object rather than reusing the shared instance.
            if (String.IsNullOrEmpty(connectionString))
                db = new ZenvaLixDB();
            else
                db = new ZenvaLixDB(connectionString, providerName);
            
            SubSonic.Repository.IRepository<Award> result;
            // Here test mode is read from the database object, not from the connection-string
            // comparison that Init makes.
            if (db.TestMode)
            {
                SetTestRepo();
                result = _testRepo;
            }
            else
                result = new SubSonic.Repository.SubSonicRepository<Award>(db);
            
            return result;
        }
        internal static SubSonic.Repository.IRepository<Award> GetRepo()
        {
            return GetRepo("", "");
        }
        
        public static Award SingleOrDefault(System.Linq.Expressions.Expression<System.Func<Award, bool>> expression)
        {
            var repo = GetRepo();
			var results = repo.Find(expression);
            Award result = null;
			// When several rows match, the first row the repository returns is taken. When none
			// match, null is returned.
			if(results.Count() > 0)
			{
			    result = results.ToList()[0];
                // Rows returned by Find are flagged as loaded and not new here,
                // so a later Save on them updates the existing row.
                result.SetIsLoaded(true);
                result.SetIsNew(false);
			}
            return result;
        }

        public static Award SingleOrDefault(System.Linq.Expressions.Expression<System.Func<Award, bool>> expression, string connectionString, string providerName)
        {
            var repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            Award result = null;
            // Applies the same first-match rule as the overload above, but against the given
            // connection.
            if(results.Count() > 0)
            {
                result = results.ToList()[0];
                result.SetIsLoaded(true);
                result.SetIsNew(false);
            }
            return result;
        }

		public static bool Exists(System.Linq.Expressions.Expression<System.Func<Award, bool>> expression, string connectionString, string providerName)
		{
			// Builds the full queryable and asks Any with the predicate, returning true when at
			// least one award matches.
			return All(connectionString, providerName).Any(expression);
		}

		public static bool Exists(System.Linq.Expressions.Expression<System.Func<Award, bool>> expression)
		{
			return All().Any(expression);
		}
		
        public static System.Collections.Generic.IList<Award> Find(System.Linq.Expressions.Expression<System.Func<Award, bool>> expression)
        {
            var repo = GetRepo();
            // ToList runs the query at once, so the caller gets a filled list rather than a
            // deferred query.
            return repo.Find(expression).ToList();
        }

        public static System.Collections.Generic.IList<Award> Find(System.Linq.Expressions.Expression<System.Func<Award, bool>> expression, string connectionString, string providerName)
        {
            var repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }
        
        public static System.Linq.IQueryable<Award> All(string connectionString, string providerName)
        {
            // Returns a deferred query, so nothing runs until it is enumerated.
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static System.Linq.IQueryable<Award> All()
        {
            return GetRepo().GetAll();
        }

        
        
		public static SubSonic.Schema.PagedList<Award> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
		{
            // sortBy is passed to the repository unchanged.
            return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}
		
        public static SubSonic.Schema.PagedList<Award> GetPaged(string sortBy, int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        
		public static SubSonic.Schema.PagedList<Award> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
		{
            return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}
		
        public static SubSonic.Schema.PagedList<Award> GetPaged(int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
        
        #region Foreign Keys


        
        public string KeyName()
        {
            // This must equal the AwardId property name, because SetKeyValue looks the property up
            // by this string through reflection.
            return "AwardId";
        }
        
        public object KeyValue()
        {
            return AwardId;
        }
        
        public void SetKeyValue(object value)
        {
            // Null and DBNull leave the key as it was.
            if (value != null && value != DBNull.Value)
            {
                // Converts whatever type the repository returned to int before assigning it; for
                // example, a decimal 42 becomes the int 42.
                var settable = value.ChangeTypeTo<int>();
                // Setting the value through the property, not the field, also records AwardId as a
                // dirty column.
                this.GetType().GetProperty(this.KeyName()).SetValue(this, settable, null);
            }
        }
        
        public override string ToString()
        {
            
            // This gives an empty string while Name is null, which is the case for a newly
            // constructed award until a name is set.
            return this.Name ?? String.Empty;
            
        }

        public override bool Equals(object obj)
        {
            // Two awards are equal when their AwardId values match, whatever their other fields
            // hold; a null obj is not equal.
            if(obj != null && obj.GetType() == typeof(Award))
            {
                Award compare = (Award)obj;
                return compare.KeyValue().Equals(this.KeyValue());
            }
            return base.Equals(obj);
        }
        public string DescriptorValue()
        {
            // Returns the value of the column named by DescriptorColumn, which is the same text
            // ToString gives for a non-null Name.
            return this.Name.ToString();
        }
        
        public string DescriptorColumn()
        {
            return "Name";
        }
        public static string GetKeyColumn()
        {
            return "AwardId";
        }
        public static string GetDescriptorColumn()
        {
            return "Name";
        }
        
        /// <summary>
        /// Each related-set property opens a fresh repository and returns a deferred query filtered
        /// on this award's AwardId. The field is read when the query runs, not when the property is
        /// read.
        /// </summary>
        public IQueryable<PercentOffOrderTotalAward> PercentOffOrderTotalAwards
        {
            get
            {
                var repo = ZenvaLix.Entities.PercentOffOrderTotalAward.GetRepo();
                return repo.GetAll().Where(items => items.PercentOffOrderTotalAwardId == _AwardId);                
            }
        }
        public IQueryable<AmountOffOrderLinesAward> AmountOffOrderLinesAwards
        {
            get
            {
                var repo = ZenvaLix.Entities.AmountOffOrderLinesAward.GetRepo();
                return repo.GetAll().Where(items => items.AmountOffOrderLinesAwardId == _AwardId);                
            }
        }
        public IQueryable<AmountOffOrderTotalAward> AmountOffOrderTotalAwards
        {
            get
            {
                var repo = ZenvaLix.Entities.AmountOffOrderTotalAward.GetRepo();
                return repo.GetAll().Where(items => items.AmountOffOrderTotalAwardId == _AwardId);                
            }
        }
        public IQueryable<AmountOffUnitAward> AmountOffUnitAwards
        {
            get
            {
                var repo = ZenvaLix.Entities.AmountOffUnitAward.GetRepo();
                return repo.GetAll().Where(items => items.AmountOffUnitAwardId == _AwardId);                
            }
        }
        public IQueryable<CampaignItem> CampaignItems
        {
            get
            {
                var repo = ZenvaLix.Entities.CampaignItem.GetRepo();
                // This one filters on the award's CampaignItemId instead, returning campaign items
                // whose id equals that value.
                return repo.GetAll().Where(items => items.CampaignItemId == _CampaignItemId);                
            }
        }
        public IQueryable<PercentOffOrderLinesAward> PercentOffOrderLinesAwards
        {
            get
            {
                var repo = ZenvaLix.Entities.PercentOffOrderLinesAward.GetRepo();
                return repo.GetAll().Where(items => items.PercentOffOrderLinesAwardId == _AwardId);                
            }
        }
        public IQueryable<PercentOffShippingTotalAward> PercentOffShippingTotalAwards
        {
            get
            {
                var repo = ZenvaLix.Entities.PercentOffShippingTotalAward.GetRepo();
                return repo.GetAll().Where(items => items.PercentOffShippingTotalAwardId == _AwardId);                
            }
        }
        #endregion
        
        
        #region Properties
        public int AwardId
        {
            get { return _AwardId; }
            set
            {
                _AwardId = value;
                // Assigning any value, even the current one, marks the column dirty. The name
                // check keeps one entry per column, so setting AwardId twice still leaves a single
                // entry.
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "AwardId");
                if (col != null)
                {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                    {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }

        public int CampaignItemId
        {
            get { return _CampaignItemId; }
            set
            {
                _CampaignItemId = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "CampaignItemId");
                if (col != null)
                {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                    {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                // A null Name is stored and marked dirty like any other value.
                var col = tbl.Columns.SingleOrDefault(x => x.Name == "Name");
                if (col != null)
                {
                    if (!_dirtyColumns.Any(x => x.Name == col.Name))
                    {
                        _dirtyColumns.Add(col);
                    }
                }
            }
        }
        #endregion
        #region Update/Insert/Delete Commands
        public System.Data.Common.DbCommand GetUpdateCommand()
        {
            // In test mode no SQL is built. An empty command from the provider is returned, so
            // callers still receive an object.
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            
            // Builds the UPDATE from this object's current values for the database's provider.
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        
        public System.Data.Common.DbCommand GetInsertCommand()
        {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        
        public System.Data.Common.DbCommand GetDeleteCommand()
        {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }
        
        #endregion
        #region Primary Key Methods
        
        
        public void Update() 
        {
            Update(_db.DataProvider);
        }

        public void Update(SubSonic.DataProviders.IDataProvider provider) 
        {
            // If no column has been assigned since construction, the call is skipped and no
            // command is sent.
            if (_dirtyColumns.Count > 0)
            {
                _repo.Update(this, provider);
            }
        }

        public void Add() 
        {
            Add(_db.DataProvider);
        }

        public void Add(SubSonic.DataProviders.IDataProvider provider) 
        {
            // The repository's return value becomes the new key, so after Add the object carries
            // its generated AwardId. That assignment also marks AwardId dirty.
            this.SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }

        public void Save()
        {
            Save(_db.DataProvider);
        }
        public void Save(SubSonic.DataProviders.IDataProvider provider)
        {
            // New objects are inserted and all others are updated. For example, SingleOrDefault
            // marks its result as not new, so changing that object's Name and saving runs an
            // update.
            if (_isNew)
            {
                Add(provider);
            }
            else
            {
                Update(provider);
            }
            // Clearing the flag after either branch means a second Save of the same object updates
            // it instead of inserting it again.
            _isNew = false;
        }
        
        public void Delete(SubSonic.DataProviders.IDataProvider provider)
        {
            // Removes the row with the current AwardId through this instance's repository.
            _repo.Delete(this.KeyValue());
        }

        public void Delete()
        {
            this.Delete(_db.DataProvider);
        }

        public static void Delete(System.Linq.Expressions.Expression<System.Func<Award, bool>> expression)
        {
            var repo = GetRepo();
            // Removes every award matching the predicate through a fresh repository, in one call.
            repo.DeleteMany(expression);
        }
        #endregion
        #region Load from DataReader
        /// <summary>
        /// Loads the current DataReader row into this object
        /// </summary>
		public void Load(System.Data.IDataReader rdr)
		{
			Load(rdr, true);
		}

        /// <summary>
        /// Loads the current DataReader row into this object
        /// </summary>
		public void Load(System.Data.IDataReader rdr, bool closeReader)
		{
			// Reads only the next row. If there is none, the object is left as it was and flagged
			// as not loaded.
			if (rdr.Read())
			{
				try
				{
					// Copies the row's columns into this object; the flags change only after this
					// succeeds.
					rdr.Load(this);
					_isNew = false;
					_isLoaded = true;
				}
				catch
				{
					// On failure the loaded flag is cleared before the exception is rethrown,
					// while _isNew keeps its earlier value.
					_isLoaded = false;
					throw;
				}
			}
			else
				_isLoaded = false;
				
			// With closeReader true, the reader is disposed even when no row was read. Pass false
			// to read further rows with the same reader.
			if(closeReader)
				rdr.Dispose();
		}
        #endregion
    }
}
#pragma warning restore 1591
