/*
 * Describes zenvaLix_ShippingMethodCountry in schema dbo to SubSonic as two Int32 foreign-key
 * columns, mapped to ShippingMethodCountry. Only CountryId is flagged as primary key, so a link is
 * keyed by country alone.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ShippingMethodCountry, mapped to the ShippingMethodCountry class.
    /// </summary>
    public class ShippingMethodCountryTable: SubSonic.Schema.DatabaseTable {
        
        public ShippingMethodCountryTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ShippingMethodCountry", provider){
            ClassName = "ShippingMethodCountry";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingMethodId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // Neither column is nullable or auto-increment, so both values must be set before an
            // insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CountryId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
