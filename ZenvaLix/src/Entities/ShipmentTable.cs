/*
 * Describes the zenvaLix_Shipment table in schema dbo to SubSonic as ten typed columns and ties it
 * to the Shipment class name. The constructor passes the table name and provider to the base
 * table, then adds each column with its key, type, nullability and auto-increment flags, in the
 * order listed.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_Shipment, mapped to the Shipment class.
    /// </summary>
    public class ShipmentTable: SubSonic.Schema.DatabaseTable {
        
        public ShipmentTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_Shipment", provider){
            ClassName = "Shipment";
            SchemaName = "dbo";
            
            // ShipmentId is the only primary key and the only auto-increment column, so new rows
            // take their key from the database rather than the caller.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShipmentId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShipmentName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // CreatedOn and ShipmentPrice are not nullable, so both must hold values on every
            // insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShipmentPrice", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // ShippingMethodId and OrderId are required foreign keys, while ShipmentAddressId and
            // OrderLineId below are nullable ones.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShippingMethodId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ShipmentAddressId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DeliveryNote", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderLineId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // TrackAndTrace is the last column added, a nullable string like ShipmentName and
            // DeliveryNote.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("TrackAndTrace", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
