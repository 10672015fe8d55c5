/*
 * Describes to SubSonic the table that links a product catalog group to a shipping method. The
 * constructor passes the table name and provider to the base DatabaseTable and then registers two
 * non-null Int32 foreign-key columns.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductCatalogGroupShippingMethodMap, mapped to the ProductCatalogGroupShippingMethodMap class.
    /// </summary>
    public class ProductCatalogGroupShippingMethodMapTable: SubSonic.Schema.DatabaseTable {
        
        public ProductCatalogGroupShippingMethodMapTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductCatalogGroupShippingMethodMap", provider){
            ClassName = "ProductCatalogGroupShippingMethodMap";
            SchemaName = "dbo";
            
            // Only ProductCatalogGroupId is flagged as primary key, and it is not auto-increment,
            // so the caller must supply its value on insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogGroupId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // ShippingMethodId is a required foreign key but is not part of the key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingMethodId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
