/*
 * Describes the zenvaLix_CategoryDescription table in the dbo schema, mapped to the
 * CategoryDescription entity. The constructor adds seven columns in order, with their key, type
 * and nullability flags.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_CategoryDescription, mapped to the CategoryDescription class.
    /// </summary>
    public class CategoryDescriptionTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// The base call binds the table name to the given provider.
        /// </summary>
        public CategoryDescriptionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_CategoryDescription", provider){
            ClassName = "CategoryDescription";
            SchemaName = "dbo";
            
            // This is the auto-incremented primary key, so inserts leave it for the database to
            // assign.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CategoryDescriptionId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // This required foreign key ties each description to a category.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CategoryId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Description", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // A nullable string, so a description can have no culture code.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // This is the only foreign key here that may be null, so a description need not
            // reference content.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ContentId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            // A required boolean flag that is never null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("RenderAsContent", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
