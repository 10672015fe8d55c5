/*
 * Declares the zenvaLix_Country schema for SubSonic from literals: an auto-incremented Int32 key,
 * two optional strings and a required Deleted flag.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_Country, mapped to the Country class.
    /// </summary>
    public class CountryTable: SubSonic.Schema.DatabaseTable {
        
        public CountryTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_Country", provider){
            ClassName = "Country";
            SchemaName = "dbo";
            
            // CountryId is the only key column and is marked as generated by the database.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CountryId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Culture is kept as a nullable string, and nothing here checks its format.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Culture", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Deleted is required, so every country row carries an explicit true or false.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
