/*
 * The constructor hands the prefixed table name and the provider to the base class, sets the bare
 * class name and the dbo schema, and adds four columns in order, each with its type, key and
 * nullability flags.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductDefinition, mapped to the ProductDefinition class.
    /// </summary>
    public class ProductDefinitionTable: SubSonic.Schema.DatabaseTable {
        
        public ProductDefinitionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductDefinition", provider){
            ClassName = "ProductDefinition";
            SchemaName = "dbo";
            
            // The only key column, an Int32 marked auto-increment and not nullable.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDefinitionId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Description", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Boolean and not nullable, so every row holds true or false here, while Name and
            // Description may be null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
