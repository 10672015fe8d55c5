/*
 * Describes the zenvaLix_PurchaseOrder table to SubSonic as a DatabaseTable. The constructor
 * passes the table name and data provider to the base class, sets the class and schema names, and
 * then registers each column with its DbType, nullability, key and auto-increment flags. Columns
 * appear in the Columns list in the order they are added.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_PurchaseOrder, mapped to the PurchaseOrder class.
    /// </summary>
    public class PurchaseOrderTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// The first base argument is the table name as stored in the database, while ClassName
        /// below names the entity type it maps to.
        /// </summary>
        public PurchaseOrderTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_PurchaseOrder", provider){
            ClassName = "PurchaseOrder";
            SchemaName = "dbo";
            
            // OrderId is the only column flagged as primary key, and it is auto-incremented, so
            // its value is generated by the database rather than supplied on insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderNumber", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // CustomerId is a nullable foreign key, so an order can exist without a customer,
            // unlike the required status, currency and catalog group keys that follow.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CustomerId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderStatusId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // CreatedDate must always have a value, while CompletedDate stays nullable until an
            // order is finished.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedDate", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CompletedDate", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CurrencyId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogGroupId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // BillingAddressId is optional, so a row may carry no billing address reference.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("BillingAddressId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Note", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // BasketId is a required foreign key of type Guid, not Int32 like the other foreign
            // keys.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("BasketId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Guid, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // Every amount column from VAT through SubTotal is a nullable decimal. Nothing here
            // derives one total from another.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("VAT", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderTotal", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingTotal", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentTotal", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("TaxTotal", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("SubTotal", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // OrderGuid is required and typed Guid, but it is neither a primary nor a foreign key;
            // the integer OrderId stays the key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderGuid", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Guid, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
