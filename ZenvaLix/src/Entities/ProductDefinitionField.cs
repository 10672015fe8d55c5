using System;
using System.Collections.Generic;
using System.Data;
using SubSonic.Repository;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Data.Common;
using SubSonic.Extensions;
using System.Linq.Expressions;
using System.ComponentModel;
using SubSonic.SqlGeneration.Schema;
using SubSonic.Query;using System.Linq;
using SubSonic;
using System.Xml.Serialization;



namespace ZenvaLix.Entities{
    [SubSonicTableNameOverride("zenvaLix_ProductDefinitionField")]
    ///<summary>
    /// Controller class for zenvaLix_ProductDefinitionField
    /// PK is ProductDefinitionFieldId
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SubSonic", "1.0.0.0")]
    [XmlRoot("ProductDefinitionField")]
    [XmlType("ProductDefinitionField")]
    public class ProductDefinitionField : IActiveRecord
    {
		
		
		#region TestItems / Static Methods
        
        private static IList<ProductDefinitionField> TestItems;
        private static TestRepository<ProductDefinitionField> _testRepo;
        public bool TestMode;

        private IRepository<ProductDefinitionField> _repo;
        
		
        private static void SetTestRepo() {
            _testRepo = _testRepo ?? new TestRepository<ProductDefinitionField>(new ZenvaLixDB());
        }
        
		
        public static void ResetTestRepo() {
            _testRepo = null;
            SetTestRepo();
        }

        public static void Setup(List<ProductDefinitionField> testlist) {
            SetTestRepo();
            _testRepo._items = testlist;
        }

        public static void Setup(ProductDefinitionField item) {
            SetTestRepo();
            _testRepo._items.Add(item);
        }

        public static void Setup(int testItems) {
            SetTestRepo();
            for(int i = 0; i < testItems; i++) {
                var item = new ProductDefinitionField();
                _testRepo._items.Add(item);
            }
        }
        
		#endregion
        
		#region Schema Accessor
		private static ITable tbl;

     
        bool _isNew;
        public bool IsNew() {
            return _isNew;
        }
        public void SetIsNew(bool isNew) {
            _isNew = isNew;
        }

       
        bool _isLoaded;
        public bool IsLoaded() {
            return _isLoaded;
        }

        public void SetIsLoaded(bool isLoaded) {
            _isLoaded = isLoaded;
        }

		#region Dirty Columns
        public bool IsDirty() {
            return _dirtyColumns.Count > 0;
        }

        List<IColumn> _dirtyColumns;
        /// <summary>
        /// Gets the dirty columns.
        /// </summary>
        public List<IColumn> GetDirtyColumns() {
            return _dirtyColumns;
        }
		#endregion
		
        ZenvaLixDB _db;

		#region ctor

        public ProductDefinitionField(string connectionString, string providerName){
            _db = String.IsNullOrEmpty(connectionString) ? ZenvaLixDB.Instance : new ZenvaLixDB(connectionString, providerName);
            Init();
        }

        void Init() {
            TestMode = _db.DataProvider.ConnectionString.Equals("test",StringComparison.InvariantCultureIgnoreCase);
            _dirtyColumns = new List<IColumn>();
            if(TestMode){
                SetTestRepo();
                _repo =  _testRepo;
            }else{
                _repo = new SubSonicRepository<ProductDefinitionField>(_db);
            }

            if(tbl==null){
                tbl = _repo.GetTable();
            }

            _isNew = true;
        }

        public ProductDefinitionField() {
            _db = ZenvaLixDB.Instance;
            Init();
        }

        public IList<IColumn> Columns {
            get {
                return tbl.Columns;
            }
        }
        
		public ProductDefinitionField(Expression<Func<ProductDefinitionField, bool>> expression):this() {
			_isLoaded = _repo.Load(this, expression);
        }
		
		internal static IRepository<ProductDefinitionField> GetRepo(string connectionString, string providerName) {
		ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			ZenvaLixDB db;
			if(String.IsNullOrEmpty(connectionString)){
				 db = new ZenvaLixDB();			
			}else{
				db = new ZenvaLixDB(connectionString, providerName);
			}	
			IRepository<ProductDefinitionField> rez;
			if(db.TestMode) {
				SetTestRepo();
				rez = _testRepo;				
			}else{
				rez = new SubSonicRepository<ProductDefinitionField>(db);
			}	
            return rez;		
		}
		
		internal static IRepository<ProductDefinitionField> GetRepo() {
		    return GetRepo("","");		
		}
		
		public static ProductDefinitionField SingleOrDefault(Expression<Func<ProductDefinitionField, bool>> expression) {
            var repo = GetRepo();
            var results = repo.Find(expression);
            ProductDefinitionField single = null;
            if(results.Count() > 0){
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }
            return single;
        }
		
		public static ProductDefinitionField SingleOrDefault(Expression<Func<ProductDefinitionField, bool>> expression,string connectionString, string providerName) {
			var repo = GetRepo(connectionString,providerName);
            var results = repo.Find(expression);
			ProductDefinitionField single = null;
            if(results.Count() > 0){
                single = results.ToList()[0];
                single.SetIsLoaded(true);
            }

			return single;
		}
		
	
		public static bool Exists(Expression<Func<ProductDefinitionField, bool>> expression, string connectionString, string providerName) {
			return All(connectionString, providerName).Any(expression);
		}
		
		public static bool Exists(Expression<Func<ProductDefinitionField, bool>> expression) {
			return All().Any(expression);
		}
		
		public static IList<ProductDefinitionField> Find(Expression<Func<ProductDefinitionField, bool>> expression) {
		    var repo = GetRepo();
			return repo.Find(expression).ToList();
		}
		
		public static IList<ProductDefinitionField> Find(Expression<Func<ProductDefinitionField, bool>> expression,string connectionString, string providerName) {
		    var repo = GetRepo(connectionString,providerName);
			return repo.Find(expression).ToList();
		}
		
		public static IQueryable<ProductDefinitionField> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).GetAll();
        }

        public static IQueryable<ProductDefinitionField> All() {
            return GetRepo().GetAll();
        }

        public static PagedList<ProductDefinitionField> GetPaged(string sortBy, int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(sortBy, pageIndex, pageSize);
        }
        
		public static PagedList<ProductDefinitionField> GetPaged(string sortBy, int pageIndex, int pageSize) {
            return GetRepo().GetPaged(sortBy, pageIndex, pageSize);
        }
        
		public static PagedList<ProductDefinitionField> GetPaged(int pageIndex, int pageSize,string connectionString, string providerName) {
            return GetRepo(connectionString,providerName).GetPaged(pageIndex, pageSize);
        }

        public static PagedList<ProductDefinitionField> GetPaged(int pageIndex, int pageSize) {
            return GetRepo().GetPaged(pageIndex, pageSize);
        }
		
		#endregion
		#endregion
        
		#region Props
          
		public string KeyName(){
            return "ProductDefinitionFieldId";
        }

        public object KeyValue()
        {
            return this.ProductDefinitionFieldId;
        }
        
		public void SetKeyValue(object value) {
              if(value!=null && value!=DBNull.Value) {
				  var tryInt = value.ChangeTypeTo<Int32>();
                  this.GetType().GetProperty(KeyName()).SetValue(this,tryInt,null);
              }
        }

        public override string ToString()
        {
            return this.Name ?? String.Empty;
        }

        public override bool Equals(object obj)
        {
            if(obj != null && obj.GetType() == typeof(ProductDefinitionField)) {
                var compare = (ProductDefinitionField)obj;
                return object.Equals(compare.KeyValue(), this.KeyValue());
            } else {
                return base.Equals(obj);
            }
        }
        
		public string DescriptorValue() {
			return this.Name.ToString();
		}
		
		public string DescriptorColumn() {
			return "Name";
		}
		
		public static string GetKeyColumn() {
            return "ProductDefinitionFieldId";
        }
        
		public static string GetDescriptorColumn() {
            return "Name";
        }
	
		#endregion
		
		#region ForeignKey Properties
		
		/// <summary>
		/// Gets the Uc DataType ActiveRecord. via DataTypeId)
		/// </summary>
        /// <returns>A Uc DataType ActiveRecord object related to this zenvaLix_ProductDefinitionField</returns>
		public IQueryable<DataType> DataTypes
		{
			get { var repo = DataType.GetRepo();
				return repo.GetAll().Where(items => items.DataTypeId == this._DataTypeId); }
		}	

		/// <summary>
		/// Gets the Uc ProductDefinition ActiveRecord. via ProductDefinitionId)
		/// </summary>
        /// <returns>A Uc ProductDefinition ActiveRecord object related to this zenvaLix_ProductDefinitionField</returns>
		public IQueryable<ProductDefinition> ProductDefinitions
		{
			get { var repo = ProductDefinition.GetRepo();
				return repo.GetAll().Where(items => items.ProductDefinitionId == this._ProductDefinitionId); }
		}	

		/// <summary>
		/// Gets the Uc ProductDefinitionFieldDescription ActiveRecord List. (via ProductDefinitionFieldId)
		/// </summary>
        /// <returns>A Uc ProductDefinitionFieldDescription ActiveRecord object related to this zenvaLix_ProductDefinitionField</returns>
		public IQueryable<ProductDefinitionFieldDescription> ProductDefinitionFieldDescriptions
		{
			get { var repo = ProductDefinitionFieldDescription.GetRepo();
				return repo.GetAll().Where(items => items.ProductDefinitionFieldId == this._ProductDefinitionFieldId); }
		}	

		/// <summary>
		/// Gets the Uc ProductDescriptionProperty ActiveRecord List. (via ProductDefinitionFieldId)
		/// </summary>
        /// <returns>A Uc ProductDescriptionProperty ActiveRecord object related to this zenvaLix_ProductDefinitionField</returns>
		public IQueryable<ProductDescriptionProperty> ProductDescriptionProperties
		{
			get { var repo = ProductDescriptionProperty.GetRepo();
				return repo.GetAll().Where(items => items.ProductDefinitionFieldId == this._ProductDefinitionFieldId); }
		}	

		/// <summary>
		/// Gets the Uc ProductProperty ActiveRecord List. (via ProductDefinitionFieldId)
		/// </summary>
        /// <returns>A Uc ProductProperty ActiveRecord object related to this zenvaLix_ProductDefinitionField</returns>
		public IQueryable<ProductProperty> ProductProperties
		{
			get { var repo = ProductProperty.GetRepo();
				return repo.GetAll().Where(items => items.ProductDefinitionFieldId == this._ProductDefinitionFieldId); }
		}	
		
		#endregion

		#region Columns Properties

		private int _ProductDefinitionFieldId;
		private int _DataTypeId;
		private int _ProductDefinitionId;
		private string _Name;
		private bool _DisplayOnSite;
		private bool _IsVariantProperty;
		private bool _Multilingual;
		private bool _RenderInEditor;
		private bool _Searchable;
		private bool _Deleted;
		
		[XmlAttribute("ProductDefinitionFieldId")]
		[Bindable(true)]
		public int ProductDefinitionFieldId 
		{
			get { return _ProductDefinitionFieldId; }
			set {
				_ProductDefinitionFieldId = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductDefinitionFieldId");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
		[XmlAttribute("DataTypeId")]
		[Bindable(true)]
		public int DataTypeId 
		{
			get { return _DataTypeId; }
			set {
				_DataTypeId = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "DataTypeId");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
		[XmlAttribute("ProductDefinitionId")]
		[Bindable(true)]
		public int ProductDefinitionId 
		{
			get { return _ProductDefinitionId; }
			set {
				_ProductDefinitionId = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "ProductDefinitionId");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
		[XmlAttribute("Name")]
		[Bindable(true)]
		public string Name 
		{
			get { return _Name; }
			set {
				_Name = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "Name");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
		[XmlAttribute("DisplayOnSite")]
		[Bindable(true)]
		public bool DisplayOnSite 
		{
			get { return _DisplayOnSite; }
			set {
				_DisplayOnSite = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "DisplayOnSite");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
		[XmlAttribute("IsVariantProperty")]
		[Bindable(true)]
		public bool IsVariantProperty 
		{
			get { return _IsVariantProperty; }
			set {
				_IsVariantProperty = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "IsVariantProperty");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
		[XmlAttribute("Multilingual")]
		[Bindable(true)]
		public bool Multilingual 
		{
			get { return _Multilingual; }
			set {
				_Multilingual = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "Multilingual");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
		[XmlAttribute("RenderInEditor")]
		[Bindable(true)]
		public bool RenderInEditor 
		{
			get { return _RenderInEditor; }
			set {
				_RenderInEditor = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "RenderInEditor");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
		[XmlAttribute("Searchable")]
		[Bindable(true)]
		public bool Searchable 
		{
			get { return _Searchable; }
			set {
				_Searchable = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "Searchable");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
		[XmlAttribute("Deleted")]
		[Bindable(true)]
		public bool Deleted 
		{
			get { return _Deleted; }
			set {
				_Deleted = value;
				var col = tbl.Columns.SingleOrDefault(x => x.Name == "Deleted");
				if(col != null && !_dirtyColumns.Any(x => x.Name == col.Name)) {
					_dirtyColumns.Add(col);
				}
			}
		}
	  
        #endregion

		#region GetUpdateCommand

        public DbCommand GetUpdateCommand(){
            if(TestMode){
                return _db.DataProvider.CreateCommand();    
            }
            return this.ToUpdateQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        #endregion

        #region GetInsertCommand

        public DbCommand GetInsertCommand(){            
            if(TestMode){
                return _db.DataProvider.CreateCommand();
            }
            return this.ToInsertQuery(_db.Provider).GetCommand().ToDbCommand();
        }


        #endregion

        #region GetDeleteCommand

        public DbCommand GetDeleteCommand() {
            if(TestMode){
                return _db.DataProvider.CreateCommand();    
            }
            return this.ToDeleteQuery(_db.Provider).GetCommand().ToDbCommand();
        }

        #endregion

        #region Update
        public void Update(){
            Update(_db.DataProvider);
        }

        public void Update(IDataProvider provider){
            if(_dirtyColumns.Count > 0)
            {
                _repo.Update(this, provider);
            }
        }

        #endregion

        #region Add
        public void Add() {
            Add(_db.DataProvider);
        }

        public void Add(IDataProvider provider){
            SetKeyValue(_repo.Add(this, provider));
            _isNew = false;
        }

        #endregion		
        
		#region Save
        public void Save(){
            Save(_db.DataProvider);
        }
        public void Save(IDataProvider provider) {
            if(_isNew) {
                Add(provider);
            } else {
                Update(provider);
            }
            _isNew = false;
        }
        #endregion
		
		#region Delete Methods
        /// <summary>
        /// SET deleted to true
        /// </summary>
        public void Delete(IDataProvider provider) {
            Deleted = true;  
            _repo.Update(this, provider);
        }

        public void Delete() {
           this.Delete(_db.DataProvider);           
        }
		
		public static void Delete(Expression<Func<ProductDefinitionField,bool>> expression) {
            var repo = GetRepo();
			var items = repo.GetAll().Where(expression).ToList();
            items.ForEach(x => { x.Deleted = true; });
            repo.Update(items);
        }

        public static void Destroy(Func<ProductDefinitionField,bool> expression)
        {
            
            var repo = GetRepo();
            repo.Delete(expression); 
        }
		
		 public static void Destroy(object key)
        {
            
            var repo = GetRepo();
            repo.Delete(key); 
        }
		
		
		public static void Destroy(object key, IDataProvider provider)
        {
            
            var repo = GetRepo();
            repo.Delete(key, provider); 
        }
		
        public void Destroy()
        {
            _repo.Delete(this.KeyValue());
        }
        #endregion
        #region Db Load Methods

        public void Load(IDataReader rdr) {
            Load(rdr, true);
        }

        public void Load(IDataReader rdr, bool closeReader) {
            if(rdr.Read()) {
                try {
                    rdr.Load(this);		
					this._isNew = false;
					this._isLoaded = true;					
                } catch {
					this._isLoaded = false;
                    throw;
                }
            }else{
				this._isLoaded = false;
			}
            if(closeReader)
                rdr.Dispose();
        }

        #endregion

        #region ForeignKey / One to One Helpers

		private DataType _dataType;
		
		public ProductDefinitionFieldDescription GetDescription(string cultureCode) {
			var description = this.ProductDefinitionFieldDescriptions.FirstOrDefault(f => f.CultureCode.Equals(cultureCode));
			if(description == null) {
				description = new ProductDefinitionFieldDescription() { ProductDefinitionFieldId = this.ProductDefinitionFieldId, CultureCode = cultureCode };	
			}
			return description;
		}		

        public DataType DataType {
            get { return GetDataType(); }
        }
        public DataType GetDataType(){
            if(_dataType == null) {
                _dataType = DataTypes.First();
            }
            return _dataType;
        }

        #endregion
    }
}
