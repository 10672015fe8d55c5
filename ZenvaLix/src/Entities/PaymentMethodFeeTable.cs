/*
 * Describes to SubSonic the zenvaLix_PaymentMethodFee table in schema dbo, mapped to the
 * PaymentMethodFee class. The constructor appends five column definitions to Columns in order.
 * These are an auto-increment integer key, three required integer foreign keys and a required
 * decimal Fee.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_PaymentMethodFee, mapped to the PaymentMethodFee class.
    /// </summary>
    public class PaymentMethodFeeTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// The provider and the physical table name go to the base DatabaseTable, while ClassName
        /// ties rows to the entity type that carries them.
        /// </summary>
        public PaymentMethodFeeTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_PaymentMethodFee", provider){
            ClassName = "PaymentMethodFee";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodFeeId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // PaymentMethodId, CurrencyId and PriceGroupId are all non-null Int32 columns flagged
            // as foreign keys, so each row must hold all three values.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CurrencyId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PriceGroupId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Fee", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
