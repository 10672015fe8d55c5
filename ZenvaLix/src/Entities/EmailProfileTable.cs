/*
 * Describes the zenvaLix_EmailProfile table in the dbo schema as a SubSonic table definition for
 * the EmailProfile class. The constructor registers seven columns. The auto-incremented integer
 * key comes first, followed by a nullable name and the audit columns, whose timestamps are
 * non-nullable while the user names are nullable. A non-nullable Deleted flag comes last.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_EmailProfile, mapped to the EmailProfile class.
    /// </summary>
    public class EmailProfileTable: SubSonic.Schema.DatabaseTable {
        
        public EmailProfileTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_EmailProfile", provider){
            ClassName = "EmailProfile";
            SchemaName = "dbo";
            
            // This primary key is generated by the database through AutoIncrement, and
            // EmailProfileInformation has a foreign key column of the same name.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailProfileId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // ModifiedOn and CreatedOn are non-nullable DateTime columns, so every row must carry
            // both timestamps.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // This is a non-nullable Boolean, so every row stores an explicit deleted state
            // instead of leaving it unknown.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
