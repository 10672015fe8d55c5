/*
 * Describes the zenvaLix_DataTypeEnumDescription table to SubSonic: a generated key, a required
 * DataTypeEnumId reference and three optional text columns.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_DataTypeEnumDescription, mapped to the DataTypeEnumDescription class.
    /// </summary>
    public class DataTypeEnumDescriptionTable: SubSonic.Schema.DatabaseTable {
        
        public DataTypeEnumDescriptionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_DataTypeEnumDescription", provider){
            ClassName = "DataTypeEnumDescription";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DataTypeEnumDescriptionId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // DataTypeEnumId is the required link to the enum value being described; it cannot be
            // null, so every description belongs to one.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DataTypeEnumId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // CultureCode is nullable, and this descriptor declares no unique rule over
            // DataTypeEnumId together with CultureCode.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // DisplayName and the Description below may both be null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Description", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
