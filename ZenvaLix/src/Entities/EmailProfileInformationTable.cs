/*
 * Describes the zenvaLix_EmailProfileInformation table in the dbo schema as a SubSonic table
 * definition for the EmailProfileInformation class. The constructor registers seven columns with
 * their types, nullability and key flags. Two non-nullable foreign key integers come first, then
 * four nullable strings, and the auto-incremented primary key comes last.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_EmailProfileInformation, mapped to the EmailProfileInformation class.
    /// </summary>
    public class EmailProfileInformationTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// The provider and the table name go straight to the base table, and nothing else is kept
        /// from the provider here.
        /// </summary>
        public EmailProfileInformationTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_EmailProfileInformation", provider){
            ClassName = "EmailProfileInformation";
            SchemaName = "dbo";
            
            // This non-nullable foreign key has the same name as the primary key column of the
            // EmailProfile table defined alongside.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailProfileId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailTypeId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // The name and the three address columns are nullable strings, so a row can leave any
            // of them empty.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("FromName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("FromAddress", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CcAddress", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("BccAddress", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // This primary key is added last to the column list, and AutoIncrement marks its value
            // as generated by the database.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailProfileInformationId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
        }
    }
}
