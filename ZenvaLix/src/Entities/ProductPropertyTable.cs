/*
 * The constructor adds an auto-increment Int32 key, a nullable string Value and two required Int32
 * foreign keys in that order, after passing the prefixed table name and provider to the base
 * class.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductProperty, mapped to the ProductProperty class.
    /// </summary>
    public class ProductPropertyTable: SubSonic.Schema.DatabaseTable {
        
        public ProductPropertyTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductProperty", provider){
            ClassName = "ProductProperty";
            SchemaName = "dbo";
            
            // Primary key, auto-increment Int32.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductPropertyId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // Value is the only nullable column; the schema types it as a string.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Value", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Both foreign keys are Int32 and not nullable, so every row must carry both
            // ProductDefinitionFieldId and ProductId.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDefinitionFieldId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
