/*
 * The constructor passes the prefixed table name and provider to the base class, sets the dbo
 * schema and registers sixteen columns with their type, key, nullability and auto-increment flags;
 * four of them are foreign keys and one is the primary key.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_Product, mapped to the Product class.
    /// </summary>
    public class ProductTable: SubSonic.Schema.DatabaseTable {
        
        public ProductTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_Product", provider){
            ClassName = "Product";
            SchemaName = "dbo";
            
            // Int32 auto-increment primary key, the table's only key column.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // ParentProductId is the only nullable Int32 foreign key in the table, so a product
            // row can be stored with no value there, unlike ProductDefinitionId.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ParentProductId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            // Sku and VariantSku are separate nullable strings; the schema declares no uniqueness
            // for either.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Sku", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("VariantSku", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // DisplayOnSite is a non-nullable Boolean, as is AllowOrdering further down, so each
            // row holds an explicit true or false for both.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayOnSite", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // The two image columns are foreign keys typed as strings rather than Int32, and both
            // are nullable, so a product may have no thumbnail or primary image value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ThumbnailImageMediaId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PrimaryImageMediaId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            // Weight is a non-nullable Decimal, so every row stores a number here, while Rating
            // below is a nullable Double.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Weight", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // ProductDefinitionId is a required Int32 foreign key, so each product row carries a
            // definition id.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDefinitionId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("AllowOrdering", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Rating", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Double, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // CreatedOn and ModifiedOn are non-nullable DateTime columns; the CreatedBy and
            // ModifiedBy strings beside them may be null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
