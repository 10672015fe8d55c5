/*
 * Maps one row of the ProductDefinition table to an active-record object built on SubSonic.
 * Instance members save, soft delete and load that row, and static members query, page and delete
 * through a repository. Init gives each instance its repository: the shared static TestRepository
 * when the connection string is "test", otherwise a SubSonicRepository over its ZenvaLixDB. The
 * static helpers get theirs from GetRepo, which runs the licence check first. Property setters
 * record changed columns in _dirtyColumns, which Update reads to decide whether to write, and
 * related products and fields are exposed as queries filtered by this record's key.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Repository;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Reflection;
                using SubSonic.Extensions;
using Castle.Windsor;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Entities {
  /// <summary>
  /// Active record for the ProductDefinition table.
  /// </summary>
  [Serializable]
  public class ProductDefinition : IActiveRecord, IEntity {

                private static IList<ProductDefinition> TestItems;

                /// <summary>
                /// Static, so every instance and static helper running in test mode shares this one
                /// repository and its items; SetTestRepo creates it lazily and the Setup overloads
                /// fill it.
                /// </summary>
                static TestRepository<ProductDefinition> _testRepo;

                /// <summary>
                /// Set by Init from the connection string, and read by the obsolete command
                /// builders to return empty commands instead of real SQL.
                /// </summary>
                public bool TestMode = false;

                private IRepository<ProductDefinition> _repo;

                /// <summary>
                /// Static schema cached by the first instance that runs Init. The Columns property
                /// and every property setter look columns up in it.
                /// </summary>
                static ITable tbl = null;

                private bool _isNew;

                private bool _isLoaded;

                public void SetIsLoaded(bool isLoaded) {
                    _isLoaded = isLoaded;
                }

                /// <summary>
                /// Columns assigned through a property setter, each column at most once; Init
                /// creates the list, so IsDirty and the setters rely on Init having run.
                /// </summary>
                private List<IColumn> _dirtyColumns;

                private ZenvaLixDB _db;

                /// <summary>
                /// Creates the test repository only when none exists, so later calls keep the
                /// existing repository and the items already added to it.
                /// </summary>
                static void SetTestRepo(){
                    _testRepo = _testRepo ?? new TestRepository<ProductDefinition>(new ZenvaLixDB());
                }

                /// <summary>
                /// Discarding the repository before calling SetTestRepo is what forces a fresh,
                /// empty one; SetTestRepo alone would keep the old items.
                /// </summary>
                public static void ResetTestRepo(){
                    _testRepo=null;
                    SetTestRepo();
                }
                /// <summary>
                /// Replaces the test repository's items with the given list rather than appending
                /// to them.
                /// </summary>
                public static void Setup(List<ProductDefinition> testlist){
                        SetTestRepo();
                        _testRepo._items = testlist;
                }

                public static void Setup(ProductDefinition item) {
                    SetTestRepo();
                    _testRepo._items.Add(item);
                }

                /// <summary>
                /// Appends testItems blank instances. Each one goes through the parameterless
                /// constructor and Init, so with 3 the item count grows by 3, and zero or a
                /// negative count adds nothing.
                /// </summary>
                public static void Setup(int testItems) {
                    SetTestRepo();
                    for (int i = 0; i < testItems; i++) {
                        var item = new ProductDefinition();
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

    		/// <summary>
    		/// True once any tracked setter has run, even if it stored the value already held;
    		/// setting Name to its current value still counts as a change.
    		/// </summary>
    		public bool IsDirty() {
    		    return _dirtyColumns.Count > 0;
    		}

    		public List<IColumn> GetDirtyColumns() {
    			return _dirtyColumns;
    		}

		/// <summary>
		/// Creates an empty / new ProductDefinition
		/// </summary>
                [Obsolete("Please use ProductDefinition.CreateNew(connectionString, providerName) instead, as we can't inject a connectionString to this constructo")]
		public ProductDefinition(string connectionString, string providerName) {
                    // A null or empty connection string reuses the shared ZenvaLixDB.Instance;
                    // anything else builds a separate database object for that connection and
                    // provider.
                    _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);

			Init();
		}

		void Init() {
                    // Test mode is chosen only by an exact, case-insensitive match, so "test" and
                    // "TEST" both qualify but "test;x" does not.
                    TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);
                    _dirtyColumns = new List<IColumn>();

                    if (TestMode){
                        SetTestRepo();
                        _repo = _testRepo;
                    }
                    else
			_repo = new SubSonicRepository<ProductDefinition>(_db);

                    // The schema is fetched only once per process, so later instances, even on
                    // another connection, reuse the first instance's table.
                    if (tbl == null) {
                        tbl = _repo.GetTable();
                    }
			// Every freshly built object counts as new, so its first Save inserts it unless Load
			// or a lookup clears the flag.
			_isNew = true;
		}
                public ProductDefinition()
                {
                    _db = ZenvaLixDB.Instance;

                    Init();

		}

                public IList<IColumn> Columns {
                    get {
                        return tbl.Columns;
                    }
                }

                public ProductDefinition(Expression<Func<ProductDefinition, bool>> expression)
                    : this() {
                        // Fills this object from the first matching row; when nothing matches, the
                        // object stays new and a later Save inserts it instead of updating.
                        _isLoaded = _repo.Load(this, expression);
                        _isNew = !_isLoaded;
                    }

                /// <summary>
                /// The licence check runs on every repository lookup, so every static query and
                /// paging call depends on it. An empty connection string falls back to the default
                /// ZenvaLixDB connection.
                /// </summary>
                internal static IRepository<ProductDefinition> GetRepo(string connectionString, string providerName) {
                    ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            
                    ZenvaLixDB _db;

                    // Unlike the constructor, which reuses ZenvaLixDB.Instance, an empty
                    // connection string here creates a new default ZenvaLixDB on every call.
                    if (String.IsNullOrEmpty(connectionString))
                        _db = new ZenvaLixDB();
                    else
                        _db = new ZenvaLixDB(connectionString, providerName);

                    IRepository<ProductDefinition> _repo;

                    // Test mode here comes from the database object's own TestMode flag, not from
                    // the string comparison that Init performs.
                    if (_db.TestMode){
                        SetTestRepo();
                        _repo = _testRepo;
                    }
                    else
                        _repo = new SubSonicRepository<ProductDefinition>(_db);
                    
                    return _repo;
                }

                /// <summary>
                /// Passing empty strings selects the default connection branch in the overload
                /// above.
                /// </summary>
                internal static IRepository<ProductDefinition> GetRepo() {
                    return GetRepo("", "");
                }

                /// <summary>
                /// Takes the first result of Find and returns null when there is none. The match is
                /// marked loaded and not new, so a later Save updates it rather than inserting a
                /// copy.
                /// </summary>
                public static ProductDefinition SingleOrDefault(Expression<Func<ProductDefinition, bool>> expression) {
                    var repo = GetRepo();
                    var results = repo.Find(expression);
                    ProductDefinition single = null;

                    if (results.Count() > 0) {
                        single = results.ToList<ProductDefinition>()[0];
                        single.SetIsLoaded(true);
                        single.SetIsNew(false);
                    }
                    return single;
                }

                /// <summary>
                /// Same lookup as the overload above, but against the given connection and
                /// provider.
                /// </summary>
                public static ProductDefinition SingleOrDefault(Expression<Func<ProductDefinition, bool>> expression, string connectionString, string providerName) {
                    var repo = GetRepo(connectionString, providerName);
                    var results = repo.Find(expression);
                    ProductDefinition single = null;

                    if (results.Count() > 0) {
                        single = results.ToList<ProductDefinition>()[0];
                        single.SetIsLoaded(true);
                        single.SetIsNew(false);
                    }
                    return single;
                }

		public static bool Exists(Expression<Func<ProductDefinition, bool>> expression, string connectionString, string providerName) {
                    // The predicate is applied with Any over the queryable from All, so the
                    // repository query decides the result rather than a list loaded into memory.
                    return All(connectionString, providerName).Any(expression);
		}

		public static bool Exists(Expression<Func<ProductDefinition, bool>> expression) {
			return All().Any(expression);
		}
		/// <summary>
		/// Marks each result not new so Save updates it. Unlike SingleOrDefault, it does not set
		/// IsLoaded.
		/// </summary>
		public static IList<ProductDefinition> Find(Expression<Func<ProductDefinition, bool>> expression) {
                    var repo = GetRepo();
                        var list = repo.Find(expression).ToList();
                        list.ForEach(x => x.SetIsNew(false));
                        return list;
		}
                public static IList<ProductDefinition> Find(Expression<Func<ProductDefinition, bool>> expression, string connectionString, string providerName) {
                    var repo = GetRepo(connectionString, providerName);
			var list = repo.Find(expression).ToList();
			list.ForEach(x => x.SetIsNew(false));
			return list;
		}

		/// <summary>
		/// Returns an unexecuted query; the licence check and the repository choice happen when
		/// this is called, not when the query is enumerated.
		/// </summary>
		public static IQueryable<ProductDefinition> All(string connectionString, string providerName) {
                    return GetRepo(connectionString, providerName).GetAll();
		}

		public static IQueryable<ProductDefinition> All() {
                    return GetRepo().GetAll();
		}

		/// <summary>
		/// Sorting and page numbering follow the repository's GetPaged; sortBy is passed through
		/// unchanged.
		/// </summary>
		public static PagedList<ProductDefinition> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName) {
			return GetRepo(connectionString, providerName).GetPaged(sortBy, pageIndex, pageSize);
		}

		public static PagedList<ProductDefinition> GetPaged(string sortBy, int pageIndex, int pageSize) {
                    return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
		}

		public static PagedList<ProductDefinition> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName) {
                    return GetRepo(connectionString, providerName).GetPaged(pageIndex, pageSize);
		}

		public static PagedList<ProductDefinition> GetPaged(int pageIndex, int pageSize) {
                    return GetRepo().GetPaged(pageIndex, pageSize);
		}

		/// <summary>
		/// Returns the associated KeyName for ProductDefinition
		/// </summary>
		/// <returns>A <see cref="System.String" />.</returns>
		public string KeyName() { return "ProductDefinitionId"; }

		/// <summary>
		/// Returns the associated KeyValue for ProductDefinition
		/// </summary>
		/// <returns>An <see cref="object"/>.</returns>
		public object KeyValue() { return this.ProductDefinitionId; }

		/// <summary>
		/// Sets the associated KeyValue for ProductDefinition
		/// </summary>
		/// <param name="value">An <see cref="object"/></param>
		public void SetKeyValue(object value) {
                    // Null and DBNull are ignored and leave the key unchanged. Any other value is
                    // converted to int, so a long 42 returned by an insert becomes 42.
                    if (value != null && value != DBNull.Value) {
                        var convertedValue = value.ChangeTypeTo<int>();
                        // The key is set through reflection on the property named by KeyName, so
                        // its setter runs and marks ProductDefinitionId dirty.
                        var props = GetType().GetProperty(KeyName());
                        props.SetValue(this, convertedValue, null);
                    }

                }

                /// <summary>
                /// Returns the Name property as a string.
                /// </summary>
                /// <returns>The name of the product definition.</returns>
                public override string ToString()
                {
                    // Gives an empty string when Name is null.
                    return this.Name ?? String.Empty;
                }

                /// <summary>
                /// Two ProductDefinition instances are equal when their keys are equal. Two unsaved
                /// records with the default key of 0 therefore compare as equal. Any other type, and
                /// null, falls back to reference equality.
                /// </summary>
                public override bool Equals(Object obj)
                {
                    if (obj != null && obj.GetType() == typeof(ProductDefinition)) {
                        ProductDefinition compare = (ProductDefinition)obj;
                        // Object.Equals compares the boxed int keys by value, so two separate
                        // objects both holding key 5 are equal.
                        return Object.Equals(compare.KeyValue(), this.KeyValue());
                    }

                    return base.Equals(obj);
                }

		/// <summary>
		/// Returns the value of the descriptor column (Name)
		/// </summary>
		/// <returns>A <see cref="System.String"/></returns>
		public string DescriptorValue() {
			// Unlike ToString, this calls ToString on Name directly, with no fallback to an empty
			// string.
			return this.Name.ToString();
		}

		/// <summary>
		/// Returns the name of the descriptor column (Name)
		/// </summary>
		/// <returns>A <see cref="System.String"/></returns>
		public string DescriptorColumn() {
			return "Name";
		}

		public static string GetKeyColumn() {
			return "ProductDefinitionId";
		}
		public static string GetDescriptorColumn() {
			return "Name";
		}
        /// <summary>
        /// A new query is built on each read. The filter refers to this object's key field, which
        /// is read when the query runs rather than when the property is read.
        /// </summary>
        public IQueryable<Product> Products {
 	    get {
                IRepository<Product> repo = Product.GetRepo();
                return repo.GetAll().Where(items => items.ProductDefinitionId == _ProductDefinitionId);
            }
        }

        /// <summary>
        /// Filters this table on its own key, so the result holds the row or rows sharing this
        /// object's key.
        /// </summary>
        public IQueryable<ProductDefinition> ProductDefinitions {
 	    get {
                IRepository<ProductDefinition> repo = ProductDefinition.GetRepo();
                return repo.GetAll().Where(items => items.ProductDefinitionId == _ProductDefinitionId);
            }
        }

        /// <summary>
        /// The source for the Get*Fields helpers and IsProductFamily, which add their filters on
        /// top of this key match.
        /// </summary>
        public IQueryable<ProductDefinitionField> ProductDefinitionFields {
 	    get {
                IRepository<ProductDefinitionField> repo = ProductDefinitionField.GetRepo();
                return repo.GetAll().Where(items => items.ProductDefinitionId == _ProductDefinitionId);
            }
        }

        private int _ProductDefinitionId;
        private string _Name;
        private string _Description;
        private bool _Deleted;
        #region ' Public Properties '
         [DataMember]
        public int ProductDefinitionId {
            get {
                return _ProductDefinitionId;
            }
            set {
                _ProductDefinitionId = value;
                // Same pattern in each setter: store the value, find the column by name in the
                // cached schema, and add it to the dirty list only if not already there. A name
                // missing from the schema is not tracked.
                var col = tbl.Columns.SingleOrDefault(x => x.Name== "ProductDefinitionId");
                if (col != null && _dirtyColumns.Any(x => x.Name == col.Name) == false)
                    _dirtyColumns.Add(col);
            }
        }
        [DataMember]
        public string Name {
            get {
                return _Name;
            }
            set {
                _Name = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name== "Name");
                if (col != null && _dirtyColumns.Any(x => x.Name == col.Name) == false)
                    _dirtyColumns.Add(col);
            }
        }
        [DataMember]
        public string Description {
            get {
                return _Description;
            }
            set {
                _Description = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name== "Description");
                if (col != null && _dirtyColumns.Any(x => x.Name == col.Name) == false)
                    _dirtyColumns.Add(col);
            }
        }
        [DataMember]
        public bool Deleted {
            get {
                return _Deleted;
            }
            set {
                _Deleted = value;
                var col = tbl.Columns.SingleOrDefault(x => x.Name== "Deleted");
                if (col != null && _dirtyColumns.Any(x => x.Name == col.Name) == false)
                    _dirtyColumns.Add(col);
            }
        }
        #endregion

		#region Update/Insert/Delete/Load

                /// <summary>
                /// Marked obsolete as an error, so compiled code cannot call it. In test mode it
                /// returns a bare provider command instead of building SQL.
                /// </summary>
                [Obsolete("Please use Save() instead.", true)]
		public DbCommand GetUpdateCommand() {
                    if (TestMode)
                        return _db.DataProvider.CreateCommand();
                    
                    return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
                }

                [Obsolete("Please use Save() instead.", true)]
		public DbCommand GetInsertCommand() {
                    if (TestMode)
                        return _db.DataProvider.CreateCommand();
                    
                    return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
                }

                [Obsolete("Please use Delete() instead.", true)]
		public DbCommand GetDeleteCommand() {
                    if (TestMode)
                        return _db.DataProvider.CreateCommand();
                    
                    return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
                }

                [Obsolete("Please use Save() instead.", true)]
                public void Update() {
                    Update(this._db.DataProvider);
                }

                [Obsolete("Please use Save(IDataProvider provider) instead.")]
		public void Update(IDataProvider provider) {
			// Writes only when at least one column has changed; an untouched object makes no
			// repository call.
			if (_dirtyColumns.Count > 0) {
				_repo.Update(this, provider);
			}
		}

                [Obsolete("Please use Save() instead.", true)]
                public void Add() {
                    Add(this._db.DataProvider);
                }

                [Obsolete("Please use Save(IDataProvider provider) instead.")]
		public void Add(IDataProvider provider) {
			// The repository returns the new key, which SetKeyValue stores as an int. A null
			// result leaves ProductDefinitionId unchanged.
			SetKeyValue(_repo.Add(this, provider));
			_isNew = false;
		}

		public void Save() {
                    Save(this._db.DataProvider);
		}

		public void Save(IDataProvider provider) {
		    // Chooses insert or update from the new flag alone, whatever the dirty columns hold.
		    if (_isNew)
		        Add(provider);
		    else
		        Update(provider);
		    // Cleared after either branch, so a second Save on the same object goes through
		    // Update.
		    _isNew = false;
		}

		public void Delete(IDataProvider provider) {
                    // A soft delete: setting Deleted marks that column dirty, and the row is then
                    // written with Update directly, bypassing the dirty check in Update(provider).
                    this.Deleted = true;
                    _repo.Update(this, provider);
		}

		public void Delete() {
                    Delete(this._db.DataProvider);
		}



		/// <summary>
		/// Loads every matching row into memory, sets Deleted on each, and writes them back in one
		/// Update call on the default connection. No row is physically removed.
		/// </summary>
		public static void Delete(Expression<Func<ProductDefinition, bool>> expression) {
                    var repo = GetRepo();
                    var products = repo.GetAll().Where(expression).ToList();
                    products.ForEach(x => {
                        x.Deleted = true;
                    });
                    repo.Update(products);
		}

		/// <summary>
		/// Unlike Delete, this removes matching rows through the repository's Delete. It takes a
		/// compiled Func rather than an expression tree.
		/// </summary>
		public static void Destroy(Func<ProductDefinition, bool> expression) {
                    var repo = GetRepo();
                    repo.Delete(expression);
		}

		public static void Destroy(object key) {
                    var repo = GetRepo();
                    repo.Delete(key);
		}
		/// <summary>
		/// The key goes to the repository with the given provider, but the repository itself comes
		/// from the default connection.
		/// </summary>
		public static void Destroy(object key, IDataProvider provider) {
                    var repo = GetRepo();
                    repo.Delete(key ,provider);
		}

		public void Destroy() {
                     // Uses this instance's repository and current key, so an object whose key was
                     // never set passes its default key of 0.
                     _repo.Delete(KeyValue());
		}
        #endregion

        #region ' Misc '
        
        public void Load(IDataReader rdr) {
                    Load(rdr, true);
                }

		public void Load(IDataReader rdr, bool closeReader) {
			// Reads at most one row. With no row the object is marked not loaded, and its new flag
			// is left as it was.
			if (rdr.Read()) {
				try {
                                    rdr.Load(this);
                                    _isNew = false;
                                    _isLoaded = true;
				} catch {
                                    // A mapping failure marks the object not loaded before
                                    // rethrowing the original exception.
                                    _isLoaded = false;
					throw;
				}
			} else {
			    _isLoaded = false;
			}
			// Passing false leaves the reader open for the caller, who then owns disposing it.
			if (closeReader)
				rdr.Dispose();
		}

                #endregion

        #region Get product definition fields
        public IList<ProductDefinitionField> GetBaseFields()
        {
            // Keeps live, non-multilingual, non-variant fields whose DataTypeId is not 8. The join
            // to DataType.All() also drops fields whose data type is deleted or absent.
            IQueryable<ProductDefinitionField> query = from f in ProductDefinitionFields
                                                       join dataType in DataType.All()
                                                       on f.DataTypeId equals dataType.DataTypeId
                                                       where f.DataTypeId != 8
                                                           && f.Deleted == false
                                                           && f.Multilingual == false
                                                           && f.IsVariantProperty == false
                                                           && dataType.Deleted == false
                                                       select f;

            return query.ToList();
        }

        public IList<ProductDefinitionField> GetMediaFields()
        {
            // Uses the same filters as GetBaseFields except that it requires DataTypeId 8.
            // Together the two split this definition's non-multilingual, non-variant fields on
            // that value.
            IQueryable<ProductDefinitionField> query = from f in ProductDefinitionFields
                                                       join dataType in DataType.All()
                                                       on f.DataTypeId equals dataType.DataTypeId
                                                       where f.DataTypeId == 8
                                                           && f.IsVariantProperty == false
                                                           && dataType.Deleted == false
                                                           && f.Deleted == false
                                                           && f.Multilingual == false
                                                       select f;

            return query.ToList();
                                            
        }

        public IList<ProductDefinitionField> GetMultilingualFields(bool getVariantFields)
        {
            // No DataTypeId filter here, so multilingual fields of every data type are returned;
            // getVariantFields picks the variant fields (true) or the base fields (false).
            IQueryable<ProductDefinitionField> query = from field in ProductDefinitionFields
                                                       join dataType in DataType.All()
                                                       on field.DataTypeId equals dataType.DataTypeId
                                                       where field.Multilingual == true
                                                           && field.IsVariantProperty == getVariantFields
                                                           && dataType.Deleted == false
                                                           && field.Deleted == false
                                                       select field;

            return query.ToList();
        }

        public IList<ProductDefinitionField> GetMultilingualBaseFields()
        {
            return GetMultilingualFields(false);
        }

        public IList<ProductDefinitionField> GetMultiLingualVariantFields()
        {
            return GetMultilingualFields(true);
        }

        public bool IsProductFamily() {
            // True when any field of this definition is a variant property. The Deleted flag is
            // not checked here, so a deleted variant field still counts.
            var productDefinitionFields =  ProductDefinitionFields.Where(field => field.IsVariantProperty);
            return productDefinitionFields.Count() > 0;
        }
        #endregion

        #region Interface members
        [DataMember]
        public int Id
        {
            // Exposes the primary key under the Id name as a read-only property; it has no setter
            // and does not mark columns dirty.
            get { return this.ProductDefinitionId; }
        }
        #endregion
    }
}
