/*
 * Describes to SubSonic the zenvaLix_Payment table in schema dbo, mapped to the Payment class. The
 * constructor hands the table name and provider to the base DatabaseTable, then appends twelve
 * column definitions in order, with PaymentId as the auto-increment key. Five columns are flagged
 * as foreign keys: the integers PaymentMethodId, PaymentStatusId and OrderId, and the strings
 * TransactionId and ReferenceId.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_Payment, mapped to the Payment class.
    /// </summary>
    public class PaymentTable: SubSonic.Schema.DatabaseTable {
        
        public PaymentTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_Payment", provider){
            ClassName = "Payment";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // TransactionId is a nullable string yet flagged as a foreign key, so a row may have
            // no value for it.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("TransactionId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            // PaymentMethodName is its own text column, kept alongside the integer PaymentMethodId
            // further down.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Created", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // Fee and FeePercentage are both required decimals, while FeeTotal further down may be
            // null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Fee", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("FeePercentage", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentStatusId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Amount", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // OrderId is a required integer foreign key, so every row carries an OrderId value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // FeeTotal is the only nullable decimal in this table, so readers must allow for a
            // missing value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("FeeTotal", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Decimal, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // ReferenceId, like TransactionId, is a nullable string flagged as a foreign key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ReferenceId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
