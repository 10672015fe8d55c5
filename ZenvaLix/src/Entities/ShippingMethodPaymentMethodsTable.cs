/*
 * Describes the zenvaLix_ShippingMethodPaymentMethods link table to SubSonic as two integer dbo
 * columns.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ShippingMethodPaymentMethods, mapped to the ShippingMethodPaymentMethod class.
    /// </summary>
    public class ShippingMethodPaymentMethodsTable: SubSonic.Schema.DatabaseTable {
        
        public ShippingMethodPaymentMethodsTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ShippingMethodPaymentMethods", provider){
            ClassName = "ShippingMethodPaymentMethod";
            SchemaName = "dbo";
            
            // Both columns are required foreign keys, yet only PaymentMethodId is flagged primary
            // key, matching the entity's KeyName; the entity setters find these columns by exact
            // name.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingMethodId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // Not AutoIncrement, so the caller sets it.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
