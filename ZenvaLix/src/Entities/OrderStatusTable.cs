/*
 * Describes the zenvaLix_OrderStatus table to SubSonic so it can map rows to the OrderStatus
 * class. The constructor names the table, class and dbo schema, then adds twelve column
 * definitions in a fixed order. Each definition sets the key, DbType, nullability, auto-increment
 * and foreign-key flags that SubSonic reads when it maps records and builds queries.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_OrderStatus, mapped to the OrderStatus class.
    /// </summary>
    public class OrderStatusTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// The table name and data provider go to the base DatabaseTable, and the mapping details
        /// are filled in after that.
        /// </summary>
        public OrderStatusTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_OrderStatus", provider){
            // ClassName links this schema to the OrderStatus record type, so it must match that
            // class name exactly.
            ClassName = "OrderStatus";
            SchemaName = "dbo";
            
            // OrderStatusId is the only primary key and is auto-increment, so its value is
            // assigned by the database on insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderStatusId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Sort is a non-nullable Int32, so every row needs a value here.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Sort", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("RenderChildren", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("RenderInMenu", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // NextOrderStatusId is a nullable Int32 flagged as a foreign key, so a row can leave
            // it empty.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("NextOrderStatusId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            // ExternalId is flagged as a foreign key even though its type is a nullable string.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ExternalId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("IncludeInAuditTrail", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // Order is a nullable Int32 and is a separate column from Sort, which cannot be null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Order", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("AllowUpdate", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("AlwaysAvailable", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Pipeline", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
