/*
 * Defines the SubSonic schema of a two-column table under dbo. Both columns are Int32, non-null
 * and flagged as foreign keys, and the mapped class name is set before either column is added.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductCatalogAccess, mapped to the ProductCatalogAccess class.
    /// </summary>
    public class ProductCatalogAccessTable: SubSonic.Schema.DatabaseTable {
        
        public ProductCatalogAccessTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductCatalogAccess", provider){
            ClassName = "ProductCatalogAccess";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // MemberGroupId is the only column marked as primary key; ProductCatalogId is not.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("MemberGroupId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
