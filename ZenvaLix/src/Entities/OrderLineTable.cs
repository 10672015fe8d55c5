/*
 * Describes the zenvaLix_OrderLine table in schema dbo to SubSonic and maps it to the OrderLine
 * class. The constructor does all the work. It hands the table name and provider to the base
 * DatabaseTable, then registers twelve columns in a fixed order, giving each its database type,
 * nullability and key role.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_OrderLine, mapped to the OrderLine class.
    /// </summary>
    public class OrderLineTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// The provider comes from the caller and is passed straight to the base table. Every
        /// column is added here, so a schema change means editing this list.
        /// </summary>
        public OrderLineTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_OrderLine", provider){
            // Links this table description to the OrderLine entity class.
            ClassName = "OrderLine";
            SchemaName = "dbo";
            
            // This is the only primary key. Because it auto-increments, inserts leave the value to
            // the database.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderLineId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // This is the only foreign key. It is non-nullable, so every order line row must carry
            // an order id.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // The three string columns (Sku, ProductName and VariantSku) are the only nullable
            // columns besides Total.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Sku", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Price is a non-nullable decimal, as are Discount, VAT and VATRate.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Price", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Quantity", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Discount", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("VAT", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // Total is the only decimal column that may be null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Total", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("VATRate", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // VariantSku is the last column added, so it comes after VATRate in Columns.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("VariantSku", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
