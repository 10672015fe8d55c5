/*
 * Describes the zenvaLix_ShippingMethodPrice table to SubSonic: one decimal price per row, tied to
 * a method, price group and currency.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ShippingMethodPrice, mapped to the ShippingMethodPrice class.
    /// </summary>
    public class ShippingMethodPriceTable: SubSonic.Schema.DatabaseTable {
        
        public ShippingMethodPriceTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ShippingMethodPrice", provider){
            ClassName = "ShippingMethodPrice";
            SchemaName = "dbo";
            
            // AutoIncrement key, so the database supplies the value on insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingMethodPriceId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // This and the next foreign key are required, so a price row cannot exist without both
            // a shipping method and a price group.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingMethodId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PriceGroupId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // Price uses DbType.Decimal and is non-nullable, so every row needs an amount.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Price", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // The currency is required as well, held apart from the Price amount.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CurrencyId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
