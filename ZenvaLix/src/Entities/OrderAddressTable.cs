/*
 * Describes the order address table to SubSonic. The constructor sets the table name, the class
 * name and the dbo schema, then adds sixteen column definitions in a fixed sequence. Most columns
 * are nullable strings. The exceptions are the auto-increment primary key and two integer foreign
 * keys, and only the foreign key to the country may not be null.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_OrderAddress, mapped to the OrderAddress class.
    /// </summary>
    public class OrderAddressTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// The table name and provider go to the base table. ClassName and SchemaName must be set
        /// before the columns are added, because each column is created with a reference to this
        /// table.
        /// </summary>
        public OrderAddressTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_OrderAddress", provider){
            ClassName = "OrderAddress";
            SchemaName = "dbo";
            
            // OrderAddressId is the sole primary key. It is auto-increment and non-nullable, so
            // the database supplies it when a row is inserted.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderAddressId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // From here on, every string column is declared nullable, so code reading an address
            // must allow any name, contact or address line to be null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("FirstName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("LastName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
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
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Line1", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Line2", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PostalCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("City", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("State", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // CountryId is flagged as a foreign key and is the only non-nullable column apart from
            // the primary key, so every address row needs a country id. The definition does not
            // say which table it points to.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CountryId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Attention", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CompanyName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("AddressName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // OrderId is the second foreign key, but unlike CountryId it is nullable, so an
            // address row can exist with no order attached.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
