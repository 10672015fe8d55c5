/*
 * Describes to SubSonic the zenvaLix_PaymentMethod table in schema dbo, mapped to the
 * PaymentMethod class. The constructor passes the table name and provider to the base
 * DatabaseTable, then appends ten column definitions in order. Only the auto-increment
 * PaymentMethodId is a primary key, and only ImageMediaId is flagged as a foreign key. The two
 * Boolean flags, the fee percentage and the modification time are required. The four text columns
 * and the image reference may be null.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_PaymentMethod, mapped to the PaymentMethod class.
    /// </summary>
    public class PaymentMethodTable: SubSonic.Schema.DatabaseTable {
        
        public PaymentMethodTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_PaymentMethod", provider){
            ClassName = "PaymentMethod";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // FeePercent is the only decimal column here and must always have a value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("FeePercent", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // ImageMediaId is the one nullable integer and the one foreign key in this table, so a
            // row may carry no image reference.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ImageMediaId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodServiceName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Enabled and Deleted are separate non-null Booleans, so every row holds both flags at
            // once rather than a single state value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Enabled", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // ModifiedOn is required while ModifiedBy may be null, so a row can have a
            // modification time with no recorded author.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Pipeline is the last column added and, like the other text columns, may be null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Pipeline", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
