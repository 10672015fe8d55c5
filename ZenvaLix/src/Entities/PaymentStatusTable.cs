/*
 * Describes to SubSonic the two-column zenvaLix_PaymentStatus table in schema dbo, mapped to the
 * PaymentStatus class. Its Columns list holds an auto-increment integer key and a nullable Name
 * string, in that order.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_PaymentStatus, mapped to the PaymentStatus class.
    /// </summary>
    public class PaymentStatusTable: SubSonic.Schema.DatabaseTable {
        
        public PaymentStatusTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_PaymentStatus", provider){
            ClassName = "PaymentStatus";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentStatusId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // Name is nullable, so a status row may exist with only its key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
