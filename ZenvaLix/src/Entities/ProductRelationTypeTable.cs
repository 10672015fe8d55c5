/*
 * The constructor registers an auto-increment Int32 key, a nullable Name and Description, and two
 * pairs of created and modified columns, after passing the prefixed table name and provider to the
 * base class.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductRelationType, mapped to the ProductRelationType class.
    /// </summary>
    public class ProductRelationTypeTable: SubSonic.Schema.DatabaseTable {
        
        public ProductRelationTypeTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductRelationType", provider){
            ClassName = "ProductRelationType";
            SchemaName = "dbo";
            
            // The only primary key; no column of this table is marked as a foreign key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductRelationTypeId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // Name and Description are nullable strings, so a type row can exist with neither set.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Description", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // CreatedOn and ModifiedOn are DateTime and not nullable, so every row needs both
            // timestamps, while the matching By columns are nullable strings.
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
            
            // ModifiedBy is the last column registered, after ModifiedOn, mirroring the CreatedOn
            // and CreatedBy pair.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
