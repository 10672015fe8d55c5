/*
 * Gives SubSonic the schema of a two-column map table: both columns are required Int32 foreign
 * keys, and the constructor registers them in order under the dbo schema.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductCatalogGroupPaymentMethodMap, mapped to the ProductCatalogGroupPaymentMethodMap class.
    /// </summary>
    public class ProductCatalogGroupPaymentMethodMapTable: SubSonic.Schema.DatabaseTable {
        
        public ProductCatalogGroupPaymentMethodMapTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductCatalogGroupPaymentMethodMap", provider){
            ClassName = "ProductCatalogGroupPaymentMethodMap";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogGroupId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // PaymentMethodId alone carries the primary-key flag, matching the key name that the
            // ProductCatalogGroupPaymentMethodMap class returns from KeyName.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
