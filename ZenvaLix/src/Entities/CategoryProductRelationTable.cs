/*
 * Describes the zenvaLix_CategoryProductRelation table in the dbo schema, which joins products to
 * categories, as three columns.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_CategoryProductRelation, mapped to the CategoryProductRelation class.
    /// </summary>
    public class CategoryProductRelationTable: SubSonic.Schema.DatabaseTable {
        
        public CategoryProductRelationTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_CategoryProductRelation", provider){
            ClassName = "CategoryProductRelation";
            SchemaName = "dbo";
            
            // This is a required foreign key that is not marked as part of the primary key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // This is the only column marked as primary key. It is also a foreign key, and it is
            // not auto-incremented, so callers must supply it.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CategoryId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // SortOrder is a required integer.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("SortOrder", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
