/*
 * The constructor registers one auto-increment Int32 key, two required Int32 foreign keys and one
 * nullable string column, passing the prefixed table name and provider to the base class.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductDescriptionProperty, mapped to the ProductDescriptionProperty class.
    /// </summary>
    public class ProductDescriptionPropertyTable: SubSonic.Schema.DatabaseTable {
        
        public ProductDescriptionPropertyTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductDescriptionProperty", provider){
            ClassName = "ProductDescriptionProperty";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDescriptionPropertyId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // Both foreign key columns are Int32 and not nullable, so a row needs a value for
            // each; the flag alone does not name the table referenced.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDescriptionId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDefinitionFieldId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // Value is the only nullable column and is typed as a string.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Value", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
