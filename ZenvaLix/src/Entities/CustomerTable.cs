/*
 * Describes the zenvaLix_Customer table to SubSonic. The constructor names the table, the entity
 * class and the dbo schema, then adds the generated CustomerId key and six nullable columns. Every
 * column other than the key accepts null, so a customer row can be stored with only its id.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_Customer, mapped to the Customer class.
    /// </summary>
    public class CustomerTable: SubSonic.Schema.DatabaseTable {
        
        public CustomerTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_Customer", provider){
            ClassName = "Customer";
            SchemaName = "dbo";
            
            // CustomerId is the only primary key and is marked auto-increment, so its value comes
            // from the database.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CustomerId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("FirstName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("LastName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // The contact fields are plain nullable strings, with no format or uniqueness rule
            // declared on them here.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailAddress", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PhoneNumber", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("MobilePhoneNumber", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // This is the only foreign key here, and it is nullable, so a customer need not link
            // to a member record.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("UmbracoMemberId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
