/*
 * Describes the zenvaLix_AdminTab table in the dbo schema as a SubSonic schema object. One
 * constructor fills the Columns list, in order, with each column's key, type, nullability and
 * auto-increment flags. Code that looks up columns by name reads this list.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_AdminTab, mapped to the AdminTab class.
    /// </summary>
    public class AdminTabTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// The base call binds the table name to the provider it receives. ClassName links the
        /// table to the AdminTab entity.
        /// </summary>
        public AdminTabTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_AdminTab", provider){
            ClassName = "AdminTab";
            SchemaName = "dbo";
            
            // This is the only primary key. It is auto-incremented, so the database assigns it on
            // insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("AdminTabId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("VirtualPath", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // This is the one foreign key in this table, and it cannot be null, so every tab must
            // reference a page.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("AdminPageId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // SortOrder is required because IsNullable is false.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("SortOrder", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("MultiLingual", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // Like VirtualPath, this string may be null. The boolean flags declared after it may
            // not.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ResouceKey", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("HasSaveButton", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("HasDeleteButton", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // Enabled is a required boolean, like the other flags.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Enabled", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
