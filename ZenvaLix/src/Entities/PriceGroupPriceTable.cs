/*
 * Describes one SubSonic database table: the constructor passes the table name and data provider
 * to DatabaseTable, sets the mapped class name and the dbo schema, then adds five column
 * definitions with their type, key, null and identity flags.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_PriceGroupPrice, mapped to the PriceGroupPrice class.
    /// </summary>
    public class PriceGroupPriceTable: SubSonic.Schema.DatabaseTable {
        
        public PriceGroupPriceTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_PriceGroupPrice", provider){
            ClassName = "PriceGroupPrice";
            SchemaName = "dbo";
            
            // This is the only primary key, and AutoIncrement is set on it, so the database
            // supplies its value on insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PriceGroupPriceId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // ProductId and PriceGroupId are both flagged as foreign keys and neither may be null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // Price and DiscountPrice are the only nullable columns here, both Decimal, so a row
            // may lack either amount.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Price", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DiscountPrice", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PriceGroupId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
