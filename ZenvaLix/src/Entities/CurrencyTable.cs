/*
 * Declares the zenvaLix_Currency schema for SubSonic from literals: the generated CurrencyId key,
 * an optional ISOCode, a required ExchangeRate and the Deleted flag.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_Currency, mapped to the Currency class.
    /// </summary>
    public class CurrencyTable: SubSonic.Schema.DatabaseTable {
        
        public CurrencyTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_Currency", provider){
            ClassName = "Currency";
            // SchemaName sets the owner to dbo, the same as the other table descriptors.
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CurrencyId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // ISOCode may be null, and no length or format rule is declared for it here.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ISOCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // ExchangeRate is declared Int32 and non-nullable, so in this mapping a row always
            // carries a whole-number rate.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ExchangeRate", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
