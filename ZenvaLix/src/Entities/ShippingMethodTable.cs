/*
 * Describes the zenvaLix_ShippingMethod table to SubSonic as six dbo columns: an identity key,
 * optional name, image, payment method and service name, and a required Deleted flag.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ShippingMethod, mapped to the ShippingMethod class.
    /// </summary>
    public class ShippingMethodTable: SubSonic.Schema.DatabaseTable {
        
        public ShippingMethodTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ShippingMethod", provider){
            ClassName = "ShippingMethod";
            SchemaName = "dbo";
            
            // AutoIncrement key supplied by the database; other tables' ShippingMethodId columns
            // refer to this value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingMethodId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Nullable foreign key, so a shipping method may have no image.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ImageMediaId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            // Also a nullable foreign key; this single PaymentMethodId is separate from the
            // zenvaLix_ShippingMethodPaymentMethods link rows.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ServiceName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Non-nullable Boolean, so every row must state true or false for Deleted.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
