#region

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Linq.Structure;
using SubSonic.Query;
using SubSonic.Schema;

#endregion

namespace ZenvaLix.Entities
{
    /// <summary>
    /// This is a class which mimics the DataContext class in LINQ
    /// </summary>
    public class ZenvaLixDB : IQuerySurface
    {
        public IDataProvider DataProvider;
        public DbQueryProvider provider;
        BatchQuery _batch;

        /// <summary>
        /// Test mode is keyed on a connection string of exactly "test", ignoring case; transaction
        /// and batch runs then skip the database.
        /// </summary>
        public bool TestMode { get { return DataProvider.ConnectionString.Equals("test", StringComparison.InvariantCultureIgnoreCase); } }
        public ZenvaLixDB() {
            // Uses the connection string named "ZenvaLix".
            DataProvider = ProviderFactory.GetProvider("ZenvaLix");
            Init();
        }
        public ZenvaLixDB(string connectionStringName) {
            DataProvider = ProviderFactory.GetProvider(connectionStringName);
            Init();
        }
        public ZenvaLixDB(string connectionString, string providerName) {
            DataProvider = ProviderFactory.GetProvider(connectionString, providerName);
            Init();
        }


        public ITable FindByPrimaryKey(string pkName) {
            // SingleOrDefault throws if more than one table has a primary key with this name, and
            // returns null when none matches.
            return DataProvider.Schema.Tables.SingleOrDefault(x => x.PrimaryKey.Name.Equals(pkName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Each call returns a fresh query bound to the shared query provider built in Init.
        /// </summary>
        public Query<T> GetQuery<T>() {
            return new Query<T>(provider);
        }

        /// <summary>
        /// The public instance that we can work with for querying
        /// </summary>
        public static ZenvaLixDB Instance = new ZenvaLixDB();

        /// <summary>
        /// The default table/object collection
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        public ITable FindTable(string tableName) {
            return DataProvider.FindTable(tableName);
        }

        /// <summary>
        /// Utility for access to the underlying provider
        /// </summary>
        /// <value>The provider.</value>
        public IDataProvider Provider {
            get { return DataProvider; }
            // Replacing the provider here does not rebuild the query provider or the table queries
            // made in Init, so they keep using the provider set at construction.
            set { DataProvider = value; }
        }

        /// <summary>
        /// Gets the query provider.
        /// </summary>
        /// <value>The query provider.</value>
        public DbQueryProvider QueryProvider {
            get { return provider; }
        }

        /// <summary>
        /// Queues the specified query into a batch collection.
        /// </summary>
        /// <param name="qry">The qry.</param>
        public void Queue<T>(IQueryable<T> qry) {
            // The batch is created lazily on the first queued query and then kept, so later
            // queries join the same batch.
            if (_batch == null)
                _batch = new BatchQuery(Provider, QueryProvider);
            _batch.Queue(qry);
        }

        /// <summary>
        /// Queues the specified query into a batch collection.
        /// </summary>
        /// <param name="qry">The qry.</param>
        public void Queue(ISqlQuery qry) {
            // Shares the batch with the generic overload, so LINQ queries and SQL queries can be
            // mixed in one batch.
            if (_batch == null)
                _batch = new BatchQuery(Provider, QueryProvider);
            _batch.Queue(qry);
        }

        /// <summary>
        /// Executes the transaction.
        /// </summary>
        /// <param name="commands">The commands.</param>
        public void ExecuteTransaction(IList<DbCommand> commands) {
            // In test mode nothing is sent to the database and the commands are silently skipped,
            // so callers get no error and no rows changed.
            if (!TestMode) {
                // The connection of the first command is used for the whole run, so an empty list
                // throws here; the using block disposes that connection once the run ends, even on
                // failure.
                using (DbConnection cn = commands[0].Connection) {
                    // A connection that is already open is reused as is; only a closed one is
                    // opened here.
                    if (cn.State == System.Data.ConnectionState.Closed)
                        cn.Open();
                    // If any command throws, Commit is never reached and disposing the transaction
                    // rolls back every command run so far.
                    using (DbTransaction tran = cn.BeginTransaction()) {
                        foreach (DbCommand cmd in commands) {
                            // Each command is bound to the shared transaction and connection, so
                            // commands built on other connections still run in the one
                            // transaction.
                            cmd.Transaction = tran;
                            cmd.Connection = cn;
                            // Commands run in list order, so a command that depends on rows
                            // written by another must come after it.
                            cmd.ExecuteNonQuery();
                        }

                        // Commit happens only after every command has succeeded, making the list
                        // all or nothing.
                        tran.Commit();
                    }
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Executes the batch.
        /// </summary>
        public System.Data.IDataReader ExecuteBatch() {
            // Queue must have been called at least once on this instance before a batch can run.
            if (_batch == null)
                throw new InvalidOperationException("There's nothing in the queue");
            // In test mode the queued batch is not run and the caller receives null instead of a
            // reader, so callers must handle a null result.
            if (!TestMode)
                return _batch.ExecuteReader();
            return null;
        }
        #region Table Properties

        /// <summary>
        /// Get a Query instance for ProductDefinition
        /// </summary>
        public Query<ProductDefinition> ProductDefinitions { get; set; }
        
        /// <summary>
        /// Get a Query instance for DataType
        /// </summary>
        public Query<DataType> DataTypes { get; set; }
        
        /// <summary>
        /// Get a Query instance for Customer
        /// </summary>
        public Query<Customer> Customers { get; set; }
        
        /// <summary>
        /// Get a Query instance for Currency
        /// </summary>
        public Query<Currency> Currencies { get; set; }
        
        /// <summary>
        /// Get a Query instance for Country
        /// </summary>
        public Query<Country> Countries { get; set; }
        
        /// <summary>
        /// Get a Query instance for OrderStatus
        /// </summary>
        public Query<OrderStatus> OrderStatuses { get; set; }
        
        /// <summary>
        /// Get a Query instance for OrderNumberSerie
        /// </summary>
        public Query<OrderNumberSerie> OrderNumberSeries { get; set; }
        
        /// <summary>
        /// Get a Query instance for PaymentMethod
        /// </summary>
        public Query<PaymentMethod> PaymentMethods { get; set; }
        
        /// <summary>
        /// Get a Query instance for EmailType
        /// </summary>
        public Query<EmailType> EmailTypes { get; set; }
        
        /// <summary>
        /// Get a Query instance for EmailProfile
        /// </summary>
        public Query<EmailProfile> EmailProfiles { get; set; }
        
        /// <summary>
        /// Get a Query instance for EmailParameter
        /// </summary>
        public Query<EmailParameter> EmailParameters { get; set; }
        
        /// <summary>
        /// Get a Query instance for AdminPage
        /// </summary>
        public Query<AdminPage> AdminPages { get; set; }
        
        /// <summary>
        /// Get a Query instance for Address
        /// </summary>
        public Query<Address> Addresses { get; set; }
        
        /// <summary>
        /// Get a Query instance for DataTypeEnum
        /// </summary>
        public Query<DataTypeEnum> DataTypeEnums { get; set; }
        
        /// <summary>
        /// Get a Query instance for EmailContent
        /// </summary>
        public Query<EmailContent> EmailContents { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductCatalogGroup
        /// </summary>
        public Query<ProductCatalogGroup> ProductCatalogGroups { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductDefinitionField
        /// </summary>
        public Query<ProductDefinitionField> ProductDefinitionFields { get; set; }
        
        /// <summary>
        /// Get a Query instance for EmailTypeParameter
        /// </summary>
        public Query<EmailTypeParameter> EmailTypeParameters { get; set; }
        
        /// <summary>
        /// Get a Query instance for PaymentMethodDescription
        /// </summary>
        public Query<PaymentMethodDescription> PaymentMethodDescriptions { get; set; }
        
        /// <summary>
        /// Get a Query instance for PaymentMethodCountry
        /// </summary>
        public Query<PaymentMethodCountry> PaymentMethodCountries { get; set; }
        
        /// <summary>
        /// Get a Query instance for OrderStatusDescription
        /// </summary>
        public Query<OrderStatusDescription> OrderStatusDescriptions { get; set; }
        
        /// <summary>
        /// Get a Query instance for PriceGroup
        /// </summary>
        public Query<PriceGroup> PriceGroups { get; set; }
        
        /// <summary>
        /// Get a Query instance for Product
        /// </summary>
        public Query<Product> Products { get; set; }
        
        /// <summary>
        /// Get a Query instance for AdminTab
        /// </summary>
        public Query<AdminTab> AdminTabs { get; set; }
        
        /// <summary>
        /// Get a Query instance for ShippingMethod
        /// </summary>
        public Query<ShippingMethod> ShippingMethods { get; set; }
        
        /// <summary>
        /// Get a Query instance for PurchaseOrder
        /// </summary>
        public Query<PurchaseOrder> PurchaseOrders { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductDescription
        /// </summary>
        public Query<ProductDescription> ProductDescriptions { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductDefinitionFieldDescription
        /// </summary>
        public Query<ProductDefinitionFieldDescription> ProductDefinitionFieldDescriptions { get; set; }
        
        /// <summary>
        /// Get a Query instance for PaymentMethodFee
        /// </summary>
        public Query<PaymentMethodFee> PaymentMethodFees { get; set; }
        
        /// <summary>
        /// Get a Query instance for ShippingMethodPrice
        /// </summary>
        public Query<ShippingMethodPrice> ShippingMethodPrices { get; set; }
        
        /// <summary>
        /// Get a Query instance for ShippingMethodPaymentMethod
        /// </summary>
        public Query<ShippingMethodPaymentMethod> ShippingMethodPaymentMethods { get; set; }
        
        /// <summary>
        /// Get a Query instance for ShippingMethodDescription
        /// </summary>
        public Query<ShippingMethodDescription> ShippingMethodDescriptions { get; set; }
        
        /// <summary>
        /// Get a Query instance for ShippingMethodCountry
        /// </summary>
        public Query<ShippingMethodCountry> ShippingMethodCountries { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductProperty
        /// </summary>
        public Query<ProductProperty> ProductProperties { get; set; }
        
        /// <summary>
        /// Get a Query instance for PriceGroupPrice
        /// </summary>
        public Query<PriceGroupPrice> PriceGroupPrices { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductCatalogGroupShippingMethodMap
        /// </summary>
        public Query<ProductCatalogGroupShippingMethodMap> ProductCatalogGroupShippingMethodMaps { get; set; }

        /// <summary>
        /// Get a Query instance for ProductCatalogGroupPaymentMethodMap
        /// </summary>
        public Query<ProductCatalogGroupPaymentMethodMap> ProductCatalogGroupPaymentMethodMaps { get; set; }

        /// <summary>
        /// Get a Query instance for ProductCatalog
        /// </summary>
        public Query<ProductCatalog> ProductCatalogs { get; set; }
        
        /// <summary>
        /// Get a Query instance for DataTypeEnumDescription
        /// </summary>
        public Query<DataTypeEnumDescription> DataTypeEnumDescriptions { get; set; }
        
        /// <summary>
        /// Get a Query instance for Payment
        /// </summary>
        public Query<Payment> Payments { get; set; }
        
        /// <summary>
        /// Get a Query instance for OrderLine
        /// </summary>
        public Query<OrderLine> OrderLines { get; set; }
        
        /// <summary>
        /// Get a Query instance for Category
        /// </summary>
        public Query<Category> Categories { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductCatalogDescription
        /// </summary>
        public Query<ProductCatalogDescription> ProductCatalogDescriptions { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductCatalogAccess
        /// </summary>
        public Query<ProductCatalogAccess> ProductCatalogAccesses { get; set; }
        
        /// <summary>
        /// Get a Query instance for OrderStatusAudit
        /// </summary>
        public Query<OrderStatusAudit> OrderStatusAudits { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductDescriptionProperty
        /// </summary>
        public Query<ProductDescriptionProperty> ProductDescriptionProperties { get; set; }
        
        /// <summary>
        /// Get a Query instance for Shipment
        /// </summary>
        public Query<Shipment> Shipments { get; set; }
        
        /// <summary>
        /// Get a Query instance for CategoryProductRelation
        /// </summary>
        public Query<CategoryProductRelation> CategoryProductRelations { get; set; }
        
        /// <summary>
        /// Get a Query instance for CategoryDescription
        /// </summary>
        public Query<CategoryDescription> CategoryDescriptions { get; set; }
        
        /// <summary>
        /// Get a Query instance for OrderProperty
        /// </summary>
        public Query<OrderProperty> OrderProperties { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductRelation
        /// </summary>
        public Query<ProductRelation> ProductRelations { get; set; }
        
        /// <summary>
        /// Get a Query instance for ProductRelationType
        /// </summary>
        public Query<ProductRelationType> ProductRelationTypes { get; set; }
        
        /// <summary>
        /// Get a Query instance for OrderAddress
        /// </summary>
        public Query<OrderAddress> OrderAddresses { get; set; }
        
        /// <summary>
        /// Get a Query instance for EmailProfileInformation
        /// </summary>
        public Query<EmailProfileInformation> EmailProfileInformations { get; set; }
        
        /// <summary>
        /// Get a Query instance for PaymentStatus
        /// </summary>
        public Query<PaymentStatus> PaymentStatuses { get; set; }
        
        /// <summary>
        /// Get a Query instance for SystemVersion
        /// </summary>
        public Query<SystemVersion> SystemVersions { get; set; }
        #endregion

        #region Query Starters
        /// <summary>
        /// Selects the columns and creates a new Select instance off those columns you pass in
        /// </summary>
        /// <param name="columns">The columns to include in the Select</param>
        public Select SelectColumns(params string[] columns) {
            // Only the named columns are selected; with no names passed the column list is empty.
            return new Select(DataProvider, columns);
        }

        /// <summary>
        /// A new select query instance
        /// </summary>
        /// <value>The new SQL select.</value>
        public Select Select {
            get { return new Select(Provider); }
        }

        /// <summary>
        /// A new insert query instance
        /// </summary>
        /// <value>The insert.</value>
        public Insert Insert {
            get { return new Insert(Provider); }
        }

        /// <summary>
        /// An alias for "new Update<T>";
        /// </summary>
        public Update<T> Update<T>() where T : new() {
            // Builds an update for the table of T; the set values and constraints are added by the
            // caller.
            return new Update<T>(Provider);
        }

        /// <summary>
        /// Creates a Delete query for the specified Type
        /// </summary>
        /// <param name="column">The column.</param>
        public SqlQuery Delete<T>(Expression<Func<T, bool>> column) where T : new() {
            // The expression is parsed into a single constraint; the delete targets the table of T
            // and only rows matching that constraint.
            LambdaExpression lamda = column;
            SqlQuery result = new Delete<T>(Provider);
            result = result.From<T>();
            Constraint c = lamda.ParseConstraint();
            result.Constraints.Add(c);
            return result;
        }
        public SqlQuery Max<T>(Expression<Func<T, object>> column) {
            LambdaExpression lamda = column;
            // The column name is read from the member the expression selects, for example x =>
            // x.Price gives the column for Price.
            string colName = lamda.ParseObjectValue();
            // The table is looked up by the entity type's name, so the type name must match a
            // table registered in the schema or the lookup fails.
            string tableName = typeof(T).Name;
            string objectName = DataProvider.FindTable(tableName).Name;
            // Produces a select of the single aggregate value over the whole table, with no filter
            // added here.
            return new Select(DataProvider, new Aggregate(colName, AggregateFunction.Max)).From(objectName);
        }

        public SqlQuery Min<T>(Expression<Func<T, object>> column) {
            LambdaExpression lamda = column;
            string colName = lamda.ParseObjectValue();
            string tableName = typeof(T).Name;
            string objectName = Provider.FindTable(tableName).Name;
            return new Select(Provider, new Aggregate(colName, AggregateFunction.Min)).From(objectName);
        }

        public SqlQuery Sum<T>(Expression<Func<T, object>> column) {
            LambdaExpression lamda = column;
            string colName = lamda.ParseObjectValue();
            string tableName = typeof(T).Name;
            string objectName = Provider.FindTable(tableName).Name;
            return new Select(Provider, new Aggregate(colName, AggregateFunction.Sum)).From(objectName);
        }

        public SqlQuery Avg<T>(Expression<Func<T, object>> column) {
            LambdaExpression lamda = column;
            string colName = lamda.ParseObjectValue();
            string tableName = typeof(T).Name;
            string objectName = Provider.FindTable(tableName).Name;
            return new Select(Provider, new Aggregate(colName, AggregateFunction.Avg)).From(objectName);
        }

        /// <summary>
        /// Counts over the selected column only, with no filter added here.
        /// </summary>
        public SqlQuery Count<T>(Expression<Func<T, object>> column) {
            LambdaExpression lamda = column;
            string colName = lamda.ParseObjectValue();
            string tableName = typeof(T).Name;
            string objectName = Provider.FindTable(tableName).Name;
            return new Select(Provider, new Aggregate(colName, AggregateFunction.Count)).From(objectName);
        }

        public SqlQuery Variance<T>(Expression<Func<T, object>> column) {
            LambdaExpression lamda = column;
            string colName = lamda.ParseObjectValue();
            string tableName = typeof(T).Name;
            string objectName = Provider.FindTable(tableName).Name;
            return new Select(Provider, new Aggregate(colName, AggregateFunction.Var)).From(objectName);
        }

        public SqlQuery StandardDeviation<T>(Expression<Func<T, object>> column) {
            LambdaExpression lamda = column;
            string colName = lamda.ParseObjectValue();
            string tableName = typeof(T).Name;
            string objectName = Provider.FindTable(tableName).Name;
            return new Select(Provider, new Aggregate(colName, AggregateFunction.StDev)).From(objectName);
        }
        #endregion

        /// <summary>
        /// Must run after DataProvider is set, since the query provider and every table query are
        /// built from it.
        /// </summary>
        void Init() {
            provider = new DbQueryProvider(Provider);
            ProductDefinitions = new Query<ProductDefinition>(provider);
            DataTypes = new Query<DataType>(provider);
            Customers = new Query<Customer>(provider);
            Currencies = new Query<Currency>(provider);
            Countries = new Query<Country>(provider);
            OrderStatuses = new Query<OrderStatus>(provider);
            OrderNumberSeries = new Query<OrderNumberSerie>(provider);
            PaymentMethods = new Query<PaymentMethod>(provider);
            EmailTypes = new Query<EmailType>(provider);
            EmailProfiles = new Query<EmailProfile>(provider);
            EmailParameters = new Query<EmailParameter>(provider);
            AdminPages = new Query<AdminPage>(provider);
            Addresses = new Query<Address>(provider);
            DataTypeEnums = new Query<DataTypeEnum>(provider);
            EmailContents = new Query<EmailContent>(provider);
            ProductCatalogGroups = new Query<ProductCatalogGroup>(provider);
            ProductDefinitionFields = new Query<ProductDefinitionField>(provider);
            EmailTypeParameters = new Query<EmailTypeParameter>(provider);
            PaymentMethodDescriptions = new Query<PaymentMethodDescription>(provider);
            PaymentMethodCountries = new Query<PaymentMethodCountry>(provider);
            OrderStatusDescriptions = new Query<OrderStatusDescription>(provider);
            PriceGroups = new Query<PriceGroup>(provider);
            Products = new Query<Product>(provider);
            AdminTabs = new Query<AdminTab>(provider);
            ShippingMethods = new Query<ShippingMethod>(provider);
            PurchaseOrders = new Query<PurchaseOrder>(provider);
            ProductDescriptions = new Query<ProductDescription>(provider);
            ProductDefinitionFieldDescriptions = new Query<ProductDefinitionFieldDescription>(provider);
            PaymentMethodFees = new Query<PaymentMethodFee>(provider);
            ShippingMethodPrices = new Query<ShippingMethodPrice>(provider);
            ShippingMethodPaymentMethods = new Query<ShippingMethodPaymentMethod>(provider);
            ShippingMethodDescriptions = new Query<ShippingMethodDescription>(provider);
            ShippingMethodCountries = new Query<ShippingMethodCountry>(provider);
            ProductProperties = new Query<ProductProperty>(provider);
            PriceGroupPrices = new Query<PriceGroupPrice>(provider);
            ProductCatalogGroupShippingMethodMaps = new Query<ProductCatalogGroupShippingMethodMap>(provider);
            ProductCatalogGroupPaymentMethodMaps = new Query<ProductCatalogGroupPaymentMethodMap>(provider);
            ProductCatalogs = new Query<ProductCatalog>(provider);
            DataTypeEnumDescriptions = new Query<DataTypeEnumDescription>(provider);
            Payments = new Query<Payment>(provider);
            OrderLines = new Query<OrderLine>(provider);
            Categories = new Query<Category>(provider);
            ProductCatalogDescriptions = new Query<ProductCatalogDescription>(provider);
            ProductCatalogAccesses = new Query<ProductCatalogAccess>(provider);
            OrderStatusAudits = new Query<OrderStatusAudit>(provider);
            ProductDescriptionProperties = new Query<ProductDescriptionProperty>(provider);
            Shipments = new Query<Shipment>(provider);
            CategoryProductRelations = new Query<CategoryProductRelation>(provider);
            CategoryDescriptions = new Query<CategoryDescription>(provider);
            OrderProperties = new Query<OrderProperty>(provider);
            ProductRelations = new Query<ProductRelation>(provider);
            ProductRelationTypes = new Query<ProductRelationType>(provider);
            OrderAddresses = new Query<OrderAddress>(provider);
            EmailProfileInformations = new Query<EmailProfileInformation>(provider);
            PaymentStatuses = new Query<PaymentStatus>(provider);
            SystemVersions = new Query<SystemVersion>(provider);
            // Tables are registered only when the schema is still empty, so a provider whose
            // schema already holds tables keeps them and no table is added twice.
            if (DataProvider.Schema.Tables.Count == 0) {
				DataProvider.Schema.Tables.Add(new ProductDefinitionTable(DataProvider));
				DataProvider.Schema.Tables.Add(new DataTypeTable(DataProvider));
				DataProvider.Schema.Tables.Add(new CustomerTable(DataProvider));
				DataProvider.Schema.Tables.Add(new CurrencyTable(DataProvider));
				DataProvider.Schema.Tables.Add(new CountryTable(DataProvider));
				DataProvider.Schema.Tables.Add(new OrderStatusTable(DataProvider));
				DataProvider.Schema.Tables.Add(new OrderNumberSerieTable(DataProvider));
				DataProvider.Schema.Tables.Add(new PaymentMethodTable(DataProvider));
				DataProvider.Schema.Tables.Add(new EmailTypeTable(DataProvider));
				DataProvider.Schema.Tables.Add(new EmailProfileTable(DataProvider));
				DataProvider.Schema.Tables.Add(new EmailParameterTable(DataProvider));
				DataProvider.Schema.Tables.Add(new AdminPageTable(DataProvider));
				DataProvider.Schema.Tables.Add(new AddressTable(DataProvider));
				DataProvider.Schema.Tables.Add(new DataTypeEnumTable(DataProvider));
				DataProvider.Schema.Tables.Add(new EmailContentTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductCatalogGroupTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductDefinitionFieldTable(DataProvider));
				DataProvider.Schema.Tables.Add(new EmailTypeParameterTable(DataProvider));
				DataProvider.Schema.Tables.Add(new PaymentMethodDescriptionTable(DataProvider));
				DataProvider.Schema.Tables.Add(new PaymentMethodCountryTable(DataProvider));
				DataProvider.Schema.Tables.Add(new OrderStatusDescriptionTable(DataProvider));
				DataProvider.Schema.Tables.Add(new PriceGroupTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductTable(DataProvider));
				DataProvider.Schema.Tables.Add(new AdminTabTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ShippingMethodTable(DataProvider));
				DataProvider.Schema.Tables.Add(new PurchaseOrderTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductDescriptionTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductDefinitionFieldDescriptionTable(DataProvider));
				DataProvider.Schema.Tables.Add(new PaymentMethodFeeTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ShippingMethodPriceTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ShippingMethodPaymentMethodsTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ShippingMethodDescriptionTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ShippingMethodCountryTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductPropertyTable(DataProvider));
				DataProvider.Schema.Tables.Add(new PriceGroupPriceTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductCatalogGroupShippingMethodMapTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductCatalogGroupPaymentMethodMapTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductCatalogTable(DataProvider));
				DataProvider.Schema.Tables.Add(new DataTypeEnumDescriptionTable(DataProvider));
				DataProvider.Schema.Tables.Add(new PaymentTable(DataProvider));
				DataProvider.Schema.Tables.Add(new OrderLineTable(DataProvider));
				DataProvider.Schema.Tables.Add(new CategoryTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductCatalogDescriptionTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductCatalogAccessTable(DataProvider));
				DataProvider.Schema.Tables.Add(new OrderStatusAuditTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductDescriptionPropertyTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ShipmentTable(DataProvider));
				DataProvider.Schema.Tables.Add(new CategoryProductRelationTable(DataProvider));
				DataProvider.Schema.Tables.Add(new CategoryDescriptionTable(DataProvider));
				DataProvider.Schema.Tables.Add(new OrderPropertyTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductRelationTable(DataProvider));
				DataProvider.Schema.Tables.Add(new ProductRelationTypeTable(DataProvider));
				DataProvider.Schema.Tables.Add(new OrderAddressTable(DataProvider));
				DataProvider.Schema.Tables.Add(new EmailProfileInformationTable(DataProvider));
				DataProvider.Schema.Tables.Add(new PaymentStatusTable(DataProvider));
				DataProvider.Schema.Tables.Add(new SystemVersionTable(DataProvider));
			}
		}
    }
}
