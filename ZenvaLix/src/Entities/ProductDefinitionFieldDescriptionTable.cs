/*
 * Builds the column list SubSonic uses for this table: the constructor passes the prefixed table
 * name and the provider to the base class, sets the dbo schema, then adds each column with its
 * type, key and nullability flags. ProductDefinitionFieldDescription's setters look up columns by
 * these exact names, and a name that matches none is never marked dirty, so Update would write
 * nothing for it.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductDefinitionFieldDescription, mapped to the ProductDefinitionFieldDescription class.
    /// </summary>
    public class ProductDefinitionFieldDescriptionTable: SubSonic.Schema.DatabaseTable {
        
        public ProductDefinitionFieldDescriptionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductDefinitionFieldDescription", provider){
            ClassName = "ProductDefinitionFieldDescription";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDefinitionFieldDescriptionId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Flagged as a foreign key; the entity's ProductDefinitionFields property filters
            // ProductDefinitionField rows on this value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDefinitionFieldId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
