/*
 * Describes the zenvaLix_OrderProperty table to SubSonic and maps it to the OrderProperty class in
 * the dbo schema. It lists five columns: an auto-increment key, two Int32 foreign keys and two
 * nullable strings.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_OrderProperty, mapped to the OrderProperty class.
    /// </summary>
    public class OrderPropertyTable: SubSonic.Schema.DatabaseTable {
        
        public OrderPropertyTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_OrderProperty", provider){
            ClassName = "OrderProperty";
            SchemaName = "dbo";
            
            // This name matches the value that OrderProperty's KeyName and GetKeyColumn return.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderPropertyId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // Unlike OrderId, this foreign key allows null, matching the Int32? OrderLineId
            // property on OrderProperty, so a property row need not belong to an order line.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderLineId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Key", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Value", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
