/*
 * Describes the email type table to SubSonic. The constructor names the table, its class and the
 * dbo schema, then adds one column definition per field. Each definition carries its key, type,
 * nullability and identity flags.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_EmailType, mapped to the EmailType class.
    /// </summary>
    public class EmailTypeTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// The provider is handed straight to the base table. Each new instance builds its own
        /// column list here, so a column added or removed below changes what every query built from
        /// this schema sees.
        /// </summary>
        public EmailTypeTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_EmailType", provider){
            ClassName = "EmailType";
            SchemaName = "dbo";
            
            // EmailTypeId is the only primary key and is marked auto-increment, so inserts should
            // leave it to the database.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailTypeId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Description", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // CreatedOn and ModifiedOn are the only DateTime columns and both are non-nullable, so
            // a row needs a value in each even though the string audit columns may be null.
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
            
            // Deleted is a non-nullable Boolean, so every row must carry true or false here.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
