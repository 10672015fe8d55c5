/*
 * Describes the zenvaLix_OrderNumberSerie table to SubSonic. The constructor names the table, ties
 * it to the given provider and maps it to the OrderNumberSerie class in the dbo schema. It then
 * lists seven columns with their data types, nullability and key flags. Nothing here reads or
 * writes rows; it only states the table's shape.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_OrderNumberSerie, mapped to the OrderNumberSerie class.
    /// </summary>
    public class OrderNumberSerieTable: SubSonic.Schema.DatabaseTable {
        
        public OrderNumberSerieTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_OrderNumberSerie", provider){
            ClassName = "OrderNumberSerie";
            SchemaName = "dbo";
            
            // This is the only key column. AutoIncrement marks its value as produced by the
            // database on insert, and the column never holds null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderNumberId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderNumberName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Prefix", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Postfix", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Increment and CurrentNumber are both non-nullable Int32, so every row must hold a
            // value for each of them.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Increment", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CurrentNumber", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // Deleted is a required Boolean flag, and none of the seven columns here is marked as
            // a foreign key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
