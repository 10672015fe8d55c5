using System;
using System.Linq;
using System.Linq.Expressions;

using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using SubSonic.Schema;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Repository;
using SubSonic.Query;

namespace ZenvaLix.Entities {
    /// <summary>
    /// Primary Key: AddressId
    /// </summary>
        public class Address: IActiveRecord, IAddress
    {

        /// <summary>
        /// Uses the shared ZenvaLixDB.Instance, so whether this object runs in test mode depends on
        /// that instance's connection string, which Init checks.
        /// </summary>
        public Address()
        {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        #region Built-in testing
        static IList<Address> TestItems;
        /// <summary>
        /// Shared by every Address in the process: all instances and static queries in test mode
        /// read and write the same in-memory item list.
        /// </summary>
        static TestRepository<Address> _testRepo;
        public bool TestMode = false;

        /// <summary>
        /// Chosen once in Init and used by Load, Update, Add and Delete on this instance, so an
        /// instance stays bound to the database it was built with.
        /// </summary>
        private IRepository<Address> _repo;


        /// <summary>
        /// Static and filled only by the first Init in the process, so the column list of the first
        /// repository is reused by every later instance, whatever connection string it uses.
        /// </summary>
        static ITable tbl;
        bool _isNew;
        bool _isLoaded;
        /// <summary>
        /// Every property setter appends the matching table column here. Update looks at this list
        /// to decide whether to write at all.
        /// </summary>
        List<IColumn> _dirtyColumns;

        ZenvaLixDB _db;

        int _AddressId;
        string _Line1;
        string _Line2;
        string _PostalCode;
        string _City;
        string _State;
        int _CountryId;
        string _Attention;
        int _CustomerId;
        string _CompanyName;
        string _AddressName;
        string _FirstName;
        string _LastName;
        string _EmailAddress;
        string _PhoneNumber;
        string _MobilePhoneNumber;



        public void SetIsLoaded(bool isLoaded)
        {
            _isLoaded = isLoaded;
        }


        static void SetTestRepo()
{
    // Lazily creates the shared test repository; later calls keep the existing one and its items.
    _testRepo =_testRepo ?? new TestRepository<Address>(new ZenvaLixDB());
}
        public static void ResetTestRepo()
        {
            // Clearing the field first forces SetTestRepo to build a new, empty repository,
            // dropping items added by earlier Setup calls.
            _testRepo = null;
            SetTestRepo();
        }

        public static void Setup(List<Address> testlist)
        {
            SetTestRepo();
            // Replaces the repository's item list with the caller's list object, so later changes
            // the caller makes to that list are seen by test queries.
            _testRepo._items = testlist;
        }
        public static void Setup(Address item)
        {
            SetTestRepo();
            // Appends to whatever items are already present; duplicates are not checked.
            _testRepo._items.Add(item);
        }

        public static void Setup(int testItems)
        {
            SetTestRepo();
            // Adds testItems blank addresses; zero or a negative count adds none. Each new
            // Address() runs Init, which may call SetTestRepo again but keeps the same repository.
            for (int i = 0; i < testItems; i++)
            {
                Address item = new Address();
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

        /// <summary>
        /// Determines if this object has had changes made to it since it was loaded or last saved.
        /// </summary>
        public bool IsDirty()
        {

            // _dirtyColumns is created in Init, which every constructor runs, so this is never
            // null on a constructed object.
            return _dirtyColumns.Count > 0;
        }


        /// <summary>
        /// Returns the columns that have been changed in this object
        /// </summary>
        public List<IColumn> GetDirtyColumns()
        {
            // Hands out the live list, so callers that add or remove entries change what IsDirty
            // and Update see.
            return _dirtyColumns;
        }
        #endregion

        #region ctor
        public Address(string connectionString, string providerName)
        {
            // A null or empty connection string falls back to the shared default instance and
            // ignores providerName.
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        private void Init()
        {
            // Test mode is recognised only by the literal connection string "test" in any letter
            // case; any other string gives a real SubSonicRepository.
            TestMode = _db.DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase);

            _dirtyColumns = new List<IColumn>();

            if (TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
                _repo = new SubSonicRepository<Address>(_db);

            if (tbl == null)
                tbl = _repo.GetTable();

            // Every fresh object starts as new, so Save on it inserts unless SetIsNew(false) or a
            // successful Load changes this.
            _isNew = true;
        }

        /// <summary>
        /// A column list for this table
        /// </summary>
        public IList<IColumn> Columns
        {
            get { return tbl.Columns; }
        }

        public Address(Expression<Func<Address, bool>> expression)
            : this()
        {
           // The object runs the default constructor first, so the load uses the default database;
           // _isLoaded records whether the repository reported a match.
           _isLoaded =  _repo.Load(this, expression);
        }

#endregion

        #region Schema and Query Accessor

        internal static IRepository<Address> GetRepo(string connectionString, string providerName)
        {
            // Every static query and delete below reaches the repository only through this method,
            // so this call runs before each of them.
            Licensing.LicensingService.AuthenticateLicense();
            
            ZenvaLixDB _db;
            // An empty or null connection string uses the default ZenvaLixDB. Test mode here comes
            // from that database's TestMode flag.
            if (String.IsNullOrEmpty(connectionString))
                _db = new ZenvaLixDB();
            else
                _db = new ZenvaLixDB(connectionString, providerName);
            
            IRepository<Address> _repo;
            // Unlike Init, the choice here is made from the database object's own TestMode
            // property rather than from the connection string.
            if (_db.TestMode)
            {
                SetTestRepo();
                _repo = _testRepo;
            }
            else
            {
                _repo = new SubSonicRepository<Address>(_db);
            }
            return _repo;
        }
        internal static IRepository<Address> GetRepo()
        {
            // Empty strings route to the default-database branch above.
            return GetRepo("", "");
        }

        public static Address SingleOrDefault(Expression<Func<Address, bool>> expression)
        {
            IRepository<Address> repo = GetRepo();
            // The whole match set is fetched, and only the first element is kept if more than one
            // row matches.
            var results = repo.Find(expression);
            Address single = null;
            // Returns null when nothing matches, and otherwise the first result, marked as loaded
            // and not new.
            if (results.Count() > 0)
            {
        		single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }

        public static Address SingleOrDefault(Expression<Func<Address, bool>> expression, string connectionString, string providerName)
        {
            IRepository<Address> repo = GetRepo(connectionString, providerName);
            var results = repo.Find(expression);
            Address single = null;
            // Same as the overload above, but the lookup runs against the given connection.
            if (results.Count() > 0)
            {
                single = results.ToList()[0];
                single.SetIsLoaded(true);
                single.SetIsNew(false);
            }
            return single;
        }

        public static bool Exists(Expression<Func<Address, bool>> expression, string connectionString, string providerName) {
            // Builds the Any into the query returned by All, so the test is done by the
            // repository's query rather than by loading every row first.
            return Address.All(connectionString, providerName).Any(expression);
        }
        
        public static bool Exists(Expression<Func<Address, bool>> expression) {
            return Address.All().Any(expression);
        }
		
		
        public static IList<Address> Find(Expression<Func<Address, bool>> expression)
        {
            IRepository<Address> repo = GetRepo();
            // ToList runs the query at once and returns a detached list; an empty result gives an
            // empty list, not null.
            return repo.Find(expression).ToList();
        }
        
        public static IList<Address> Find(Expression<Func<Address, bool>> expression, string connectionString, string providerName)
        {
            IRepository<Address> repo = GetRepo(connectionString, providerName);
            return repo.Find(expression).ToList();
        }

        public static IQueryable<Address> All(string connectionString, string providerName)
        {
            // Returns a deferred query; nothing is fetched until it is enumerated or further
            // operators run.
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<Address> All()
        {
            return GetRepo().GetAll();
        }

        public static PagedList<Address> GetPaged(string sortBy, int pageIndex, int pageSize, string connectionString, string providerName)
        {
            // The sortBy string goes straight to the repository's paging call; these overloads add
            // no checking of it or of pageIndex and pageSize.
            return GetRepo(connectionString,providerName).GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<Address> GetPaged(string sortBy, int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }

        public static PagedList<Address> GetPaged(int pageIndex, int pageSize, string connectionString, string providerName)
        {
            return GetRepo(connectionString, providerName).GetPaged(pageIndex,pageSize);
        }
        public static PagedList<Address> GetPaged(int pageIndex, int pageSize)
        {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }

        public string KeyName()
        {
            // Must match a property name exactly, because SetKeyValue looks up the property by
            // this string through reflection.
            return "AddressId";
        }

        public object KeyValue()
        {
            return this.AddressId;
        }

        public void SetKeyValue(object value)
        {
            if (value != null && value != DBNull.Value)
            {
                // Converts whatever the repository returned, for example a boxed long 42 from an
                // insert, into the int 42 before assigning it.
                var settable = value.ChangeTypeTo<int>();
                // Goes through the AddressId setter, so assigning a key also puts AddressId into
                // the dirty column list.
                this.GetType().GetProperty(this.KeyName()).SetValue(this, settable, null);
            }
        }

        public override string ToString()
        {
            // A null Line1 gives an empty string here, but still throws in DescriptorValue.
            return this.Line1 ?? String.Empty;
        }

        public override bool Equals(object obj)
        {
            // Only objects of exactly type Address compare by key; subclasses and other types fall
            // back to reference equality.
            if (obj != null && obj.GetType() == typeof(Address))
            {
                Address compare = (Address)obj;
                // Compares boxed int keys, so two unsaved addresses that both still hold the
                // default AddressId of 0 count as equal.
                return compare.KeyValue().Equals(this.KeyValue());
            }
            else
            {
                return base.Equals(obj);
            }
        }

        public string DescriptorValue()
        {
            // Unlike ToString, this has no null fallback for Line1.
            return this.Line1.ToString();
        }

        public string DescriptorColumn()
        {
            return "Line1";
        }

        public static string GetKeyColumn()
        {
            return "AddressId";
        }

        public static string GetDescriptorColumn()
        {
            return "Line1";
        }

        
        #endregion

#region Typed Columns

        
/// <summary>
/// Queries through the default repository, not this object's connection, and only runs when the
/// result is enumerated; at most one country is expected for the single CountryId.
/// </summary>
public IQueryable<Country> Countries {get { var repo = Entities.Country.GetRepo(); return repo.GetAll().Where(items => items.CountryId == _CountryId); } }

/// <summary>
/// Same pattern as Countries, filtering customers by this object's CustomerId.
/// </summary>
public IQueryable<Customer> Customers {get { var repo = Entities.Customer.GetRepo(); return repo.GetAll().Where(items => items.CustomerId == _CustomerId); } }



        #endregion

        #region Props
          
        public int AddressId
	    {
		    get
		    {
			    return _AddressId;
		    }
            set
		    {
			    _AddressId = value;
				// Each setter looks its column up by name in the cached table; if no column has
				// that name nothing is marked, and duplicate names would make SingleOrDefault
				// throw.
				IColumn colvarAddressId = tbl.Columns.SingleOrDefault(x => x.Name == "AddressId");
				// Marking happens on every assignment, even when the new value equals the old one,
				// but a column is listed only once however often it is set.
				if(colvarAddressId!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarAddressId.Name))
					_dirtyColumns.Add(colvarAddressId);
		    }
	    }
	      
        public string Line1
	    {
		    get
		    {
			    return _Line1;
		    }
            set
		    {
			    _Line1 = value;
				IColumn colvarLine1 = tbl.Columns.SingleOrDefault(x => x.Name == "Line1");
				if(colvarLine1!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarLine1.Name))
					_dirtyColumns.Add(colvarLine1);
		    }
	    }
	      
        public string Line2
	    {
		    get
		    {
			    return _Line2;
		    }
            set
		    {
			    _Line2 = value;
				IColumn colvarLine2 = tbl.Columns.SingleOrDefault(x => x.Name == "Line2");
				if(colvarLine2!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarLine2.Name))
					_dirtyColumns.Add(colvarLine2);
		    }
	    }
	      
        public string PostalCode
	    {
		    get
		    {
			    return _PostalCode;
		    }
            set
		    {
			    _PostalCode = value;
				IColumn colvarPostalCode = tbl.Columns.SingleOrDefault(x => x.Name == "PostalCode");
				if(colvarPostalCode!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarPostalCode.Name))
					_dirtyColumns.Add(colvarPostalCode);
		    }
	    }
	      
        public string City
	    {
		    get
		    {
			    return _City;
		    }
            set
		    {
			    _City = value;
				IColumn colvarCity = tbl.Columns.SingleOrDefault(x => x.Name == "City");
				if(colvarCity!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarCity.Name))
					_dirtyColumns.Add(colvarCity);
		    }
	    }
	      
        public string State
	    {
		    get
		    {
			    return _State;
		    }
            set
		    {
			    _State = value;
				IColumn colvarState = tbl.Columns.SingleOrDefault(x => x.Name == "State");
				if(colvarState!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarState.Name))
					_dirtyColumns.Add(colvarState);
		    }
	    }
	      
        public int CountryId
	    {
		    get
		    {
			    return _CountryId;
		    }
            set
		    {
			    // CountryId feeds the Countries query above; changing it changes which country
			    // that query returns.
			    _CountryId = value;
				IColumn colvarCountryId = tbl.Columns.SingleOrDefault(x => x.Name == "CountryId");
				if(colvarCountryId!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarCountryId.Name))
					_dirtyColumns.Add(colvarCountryId);
		    }
	    }
	      
        public string Attention
	    {
		    get
		    {
			    return _Attention;
		    }
            set
		    {
			    _Attention = value;
				IColumn colvarAttention = tbl.Columns.SingleOrDefault(x => x.Name == "Attention");
				if(colvarAttention!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarAttention.Name))
					_dirtyColumns.Add(colvarAttention);
		    }
	    }
	      
        public int CustomerId
	    {
		    get
		    {
			    return _CustomerId;
		    }
            set
		    {
			    // CustomerId, together with AddressName, is what the Save factory below uses to
			    // find an existing address for a customer.
			    _CustomerId = value;
				IColumn colvarCustomerId = tbl.Columns.SingleOrDefault(x => x.Name == "CustomerId");
				if(colvarCustomerId!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarCustomerId.Name))
					_dirtyColumns.Add(colvarCustomerId);
		    }
	    }
	      
        public string CompanyName
	    {
		    get
		    {
			    return _CompanyName;
		    }
            set
		    {
			    _CompanyName = value;
				IColumn colvarCompanyName = tbl.Columns.SingleOrDefault(x => x.Name == "CompanyName");
				if(colvarCompanyName!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarCompanyName.Name))
					_dirtyColumns.Add(colvarCompanyName);
		    }
	    }
	      
        public string AddressName
	    {
		    get
		    {
			    return _AddressName;
		    }
            set
		    {
			    // Changing AddressName on a saved address means the Save factory will no longer
			    // find it under the old name.
			    _AddressName = value;
				IColumn colvarAddressName = tbl.Columns.SingleOrDefault(x => x.Name == "AddressName");
				if(colvarAddressName!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarAddressName.Name))
					_dirtyColumns.Add(colvarAddressName);
		    }
	    }
	      
        public string FirstName
	    {
		    get
		    {
			    return _FirstName;
		    }
            set
		    {
			    _FirstName = value;
				IColumn colvarFirstName = tbl.Columns.SingleOrDefault(x => x.Name == "FirstName");
				if(colvarFirstName!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarFirstName.Name))
					_dirtyColumns.Add(colvarFirstName);
		    }
	    }
	      
        public string LastName
	    {
		    get
		    {
			    return _LastName;
		    }
            set
		    {
			    _LastName = value;
				IColumn colvarLastName = tbl.Columns.SingleOrDefault(x => x.Name == "LastName");
				if(colvarLastName!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarLastName.Name))
					_dirtyColumns.Add(colvarLastName);
		    }
	    }
	      
        public string EmailAddress
	    {
		    get
		    {
			    return _EmailAddress;
		    }
            set
		    {
			    _EmailAddress = value;
				IColumn colvarEmailAddress = tbl.Columns.SingleOrDefault(x => x.Name == "EmailAddress");
				if(colvarEmailAddress!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarEmailAddress.Name))
					_dirtyColumns.Add(colvarEmailAddress);
		    }
	    }
	      
        public string PhoneNumber
	    {
		    get
		    {
			    return _PhoneNumber;
		    }
            set
		    {
			    _PhoneNumber = value;
				IColumn colvarPhoneNumber = tbl.Columns.SingleOrDefault(x => x.Name == "PhoneNumber");
				if(colvarPhoneNumber!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarPhoneNumber.Name))
					_dirtyColumns.Add(colvarPhoneNumber);
		    }
	    }
	      
        public string MobilePhoneNumber
	    {
		    get
		    {
			    return _MobilePhoneNumber;
		    }
            set
		    {
			    _MobilePhoneNumber = value;
				IColumn colvarMobilePhoneNumber = tbl.Columns.SingleOrDefault(x => x.Name == "MobilePhoneNumber");
				if(colvarMobilePhoneNumber!=null)
				if (!_dirtyColumns.Any(x => x.Name == colvarMobilePhoneNumber.Name))
					_dirtyColumns.Add(colvarMobilePhoneNumber);
		    }
	    }
        
        #endregion        


        public DbCommand GetUpdateCommand()
        {
            // In test mode no SQL is built; an empty command from the provider is returned so
            // callers still get a DbCommand.
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            else
                return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();

        }

        public DbCommand GetInsertCommand()
        {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            else
                return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();

        }

        public DbCommand GetDeleteCommand()
        {
            if (TestMode)
                return _db.DataProvider.CreateCommand();
            else return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        public void Update()
        {
            Update(_db.DataProvider);
        }
        
        public void Update(IDataProvider provider)
        {
            // A clean object makes no repository call at all, so Update on an unchanged loaded
            // record does nothing.
            if (_dirtyColumns.Count > 0)
            _repo.Update(this, provider);
        }


        public void Add()
        {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider)
        {
            // The repository returns the new key, which SetKeyValue converts and stores; a null or
            // DBNull return leaves AddressId as it was.
            SetKeyValue(_repo.Add(this,provider));
            _isNew = false;
        }


        public void Save()
        {
            this.Save(_db.DataProvider);
        }
        public void Save(IDataProvider provider)
        {
            // The choice rests only on _isNew, not on whether AddressId is set, so a loaded object
            // left marked as new would be inserted again.
            if (_isNew)
                Add(provider);
            else Update(provider);
            // Ensures a second Save on the same object goes down the update path.
            _isNew = false;     
        }
        public void Delete(IDataProvider provider)
{
            // Deletes by this object's key through the repository chosen in Init.
            _repo.Delete(KeyValue());
}
        public void Delete()
        {
            this.Delete(_db.DataProvider);
        }
        public static void Delete(Expression<Func<Address, bool>> expression)
        {
            IRepository<Address> repo = GetRepo();
            // Runs against the default repository and removes every row that matches, which may be
            // none or many.
            repo.DeleteMany(expression);
        }
        
        public void Load(IDataReader rdr)
        {
            // This overload always disposes the reader after reading.
            Load(rdr, true);
        }
        public void Load(IDataReader rdr, bool closeReader)
        {
            // Only the first row is read; if the reader has no rows the object is marked not
            // loaded and keeps its field values.
            if (rdr.Read())
                try
                {
                    rdr.Load(this);
                    _isNew = false;
                    _isLoaded = true;
                }
                catch
                {
                    // On a mapping error the flag is cleared and the exception rethrown, which
                    // skips the dispose below, so the reader stays open for the caller to close.
                    _isLoaded = false;
                    throw;
                }
            else
                _isLoaded = false;
            if (closeReader)
                rdr.Dispose();
        }


        // Factory Methods section
        public static Address Create(OrderAddress orderAddress, Customer customer)
        {
            // Simply delegates to Save, so creating an address for a customer who already has one
            // of the same name updates that row instead of inserting.
            return Save(orderAddress, customer);
        }

        public static Address Save(OrderAddress orderAddress, Customer customer)
        {
            // Finds an existing address by the pair AddressName and CustomerId; for example, a
            // customer with CustomerId 7 saving an order address named the same as an earlier one
            // gets that earlier row back, otherwise a new unsaved Address is used.
            Address address = Address.SingleOrDefault(x => x.AddressName == orderAddress.AddressName && x.CustomerId == customer.CustomerId) ?? new Address();

            // Every field is assigned from the order address, so all these columns become dirty
            // and the Update below is never skipped for an existing row.
            address.FirstName = orderAddress.FirstName;
            address.LastName = orderAddress.LastName;
            address.EmailAddress = orderAddress.EmailAddress;
            address.MobilePhoneNumber = orderAddress.MobilePhoneNumber;
            address.PhoneNumber = orderAddress.PhoneNumber;
            address.Line1 = orderAddress.Line1;
            address.Line2 = orderAddress.Line2;
            address.PostalCode = orderAddress.PostalCode;
            address.City = orderAddress.City;
            address.State = orderAddress.State;
            address.CountryId = orderAddress.CountryId;
            address.Attention = orderAddress.Attention;
            address.CompanyName = orderAddress.CompanyName;
            address.AddressName = orderAddress.AddressName;
            // The customer's key wins over anything the order address might hold, keeping the
            // lookup pair consistent with what is stored.
            address.CustomerId = customer.CustomerId;

            // Inserts when the lookup found nothing, since a new Address starts as new, and
            // updates otherwise, because SingleOrDefault marked the found one as not new.
            address.Save();

            return address;
        }
    }
}
