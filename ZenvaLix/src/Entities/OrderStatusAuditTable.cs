/*
 * Describes the zenvaLix_OrderStatusAudit table to SubSonic and maps it to the OrderStatusAudit
 * class in the dbo schema. Its six columns are an auto-increment Int32 key, two required Int32
 * foreign keys, a required DateTime and two nullable strings.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_OrderStatusAudit, mapped to the OrderStatusAudit class.
    /// </summary>
    public class OrderStatusAuditTable: SubSonic.Schema.DatabaseTable {
        
        public OrderStatusAuditTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_OrderStatusAudit", provider){
            ClassName = "OrderStatusAudit";
            SchemaName = "dbo";
            
            // Marked AutoIncrement, so the database supplies this key value on insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderStatusAuditId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // OrderId and NewOrderStatusId are both foreign keys that must be set, and neither
            // accepts null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("NewOrderStatusId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // CreatedOn is non-nullable, so each row must carry a DateTime value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // CreatedBy and Message are the only columns in this table that may be left null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Message", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
