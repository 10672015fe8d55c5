/*
 * Describes to SubSonic the product catalog table. The constructor passes the table name and
 * provider to the base DatabaseTable, sets the class and schema names, and then adds thirteen
 * column definitions. Each definition gives the column's type, nullability, key role and
 * auto-increment setting.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductCatalog, mapped to the ProductCatalog class.
    /// </summary>
    public class ProductCatalogTable: SubSonic.Schema.DatabaseTable {
        
        public ProductCatalogTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductCatalog", provider){
            // ClassName links this schema to the ProductCatalog entity class rather than to the
            // prefixed table name.
            ClassName = "ProductCatalog";
            SchemaName = "dbo";
            
            // The key is auto-increment, so the database assigns it on insert and the caller
            // leaves it unset.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // ProductCatalogGroupId is a required Int32 foreign key, so every catalog row must
            // carry a group id.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogGroupId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // Name is the only nullable column among the first five, so a catalog may be saved
            // without a name.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // PriceGroupId is also a required foreign key, like ProductCatalogGroupId.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PriceGroupId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // This and the next four Boolean flags are non-null, so each insert must give every
            // flag a value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShowPricesIncludingVAT", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("IsVirtual", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayOnWebSite", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("LimitedAccess", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // CreatedOn and ModifiedOn are non-null DateTime columns, so both must be set before
            // saving.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // CreatedBy and ModifiedBy are nullable strings, unlike the two timestamp columns.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
