/*
 * Declares the SubSonic schema for a four-column table: the constructor passes the table name and
 * provider to DatabaseTable, names the mapped class and the dbo schema, and adds an identity key,
 * a required foreign key and two nullable strings.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductCatalogDescription, mapped to the ProductCatalogDescription class.
    /// </summary>
    public class ProductCatalogDescriptionTable: SubSonic.Schema.DatabaseTable {
        
        public ProductCatalogDescriptionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductCatalogDescription", provider){
            ClassName = "ProductCatalogDescription";
            SchemaName = "dbo";
            
            // This AutoIncrement primary key is assigned by the database.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogDescriptionId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // CultureCode and DisplayName are both nullable String columns, so a row can exist
            // with neither text set.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
