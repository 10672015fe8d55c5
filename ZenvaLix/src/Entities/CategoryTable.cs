/*
 * Describes the zenvaLix_Category table to SubSonic. The constructor hands the table name and
 * provider to DatabaseTable, names the entity class and the dbo schema, then registers each column
 * with its type, nullability, key and auto-increment flags. The descriptors are built only from
 * these literals, so a column added or renamed in the database must be mirrored here by hand.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_Category, mapped to the Category class.
    /// </summary>
    public class CategoryTable: SubSonic.Schema.DatabaseTable {
        
        public CategoryTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_Category", provider){
            // ClassName names the entity type the rows map to, which differs from the prefixed
            // table name passed to the base.
            ClassName = "Category";
            SchemaName = "dbo";
            
            // CategoryId is the only primary key and is flagged AutoIncrement, marking its value
            // as generated by the database rather than supplied by the caller.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CategoryId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // Nullable foreign key: a category may have no parent, unlike the catalog and
            // definition references below, which every row must carry.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ParentCategoryId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // ImageMediaId is declared as a String column while still flagged as a foreign key, so
            // its values are text, not Int32 like the other references.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ImageMediaId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayOnSite", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("SortOrder", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // Deleted is a required Boolean, so rows can be flagged instead of removed.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // The audit dates CreatedOn and ModifiedOn are required, while the matching CreatedBy
            // and ModifiedBy strings may be null.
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
