/*
 * Describes the zenvaLix_ShippingMethodDescription table to SubSonic as six dbo columns, from
 * which queries and commands for that entity are built.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ShippingMethodDescription, mapped to the ShippingMethodDescription class.
    /// </summary>
    public class ShippingMethodDescriptionTable: SubSonic.Schema.DatabaseTable {
        
        /// <summary>
        /// Table name and provider go to the base class before the column list is filled.
        /// </summary>
        public ShippingMethodDescriptionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ShippingMethodDescription", provider){
            ClassName = "ShippingMethodDescription";
            SchemaName = "dbo";
            
            // AutoIncrement means the database supplies this key, not the caller.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingMethodDescriptionId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // Non-nullable, so every description row must name a shipping method.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingMethodId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // DisplayName, Description and DeliveryText are free text with no length set here.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Description", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DeliveryText", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Nullable like the three text columns, so a row may have no culture code.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
