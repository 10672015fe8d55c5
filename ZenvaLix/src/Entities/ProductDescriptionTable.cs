/*
 * The constructor names the prefixed table for the base class, sets the bare class name and the
 * dbo schema, and registers six columns with their type, key and nullability flags.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductDescription, mapped to the ProductDescription class.
    /// </summary>
    public class ProductDescriptionTable: SubSonic.Schema.DatabaseTable {
        
        public ProductDescriptionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductDescription", provider){
            ClassName = "ProductDescription";
            SchemaName = "dbo";
            
            // Int32 auto-increment primary key, the only column with IsPrimaryKey set.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDescriptionId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // ProductId is the one foreign key and the only required column besides the key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // The four text columns that follow are all nullable strings, so a description row may
            // carry any subset of them.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShortDescription", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("LongDescription", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // CultureCode is an ordinary nullable string here, not a key, and this schema declares
            // no uniqueness for it.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
