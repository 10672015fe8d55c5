/*
 * Describes the zenvaLix_DataType table, whose column names match the properties of the DataType
 * entity: a generated key, TypeName, the Nullable, BuiltIn and Deleted flags, ValidationExpression
 * and DefinitionName.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_DataType, mapped to the DataType class.
    /// </summary>
    public class DataTypeTable: SubSonic.Schema.DatabaseTable {
        
        public DataTypeTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_DataType", provider){
            ClassName = "DataType";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DataTypeId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("TypeName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // The column named Nullable is itself a required Boolean;
            // DataType.RequiredValidationEnabled is true only for Text definitions where it is
            // false.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Nullable", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // A null or empty ValidationExpression leaves DataType.RegexValidationEnabled false.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ValidationExpression", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("BuiltIn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            // DefinitionName holds the text of a DataTypeDefinition member. It may be null here,
            // yet DataType.Definition parses it with Enum.Parse, which throws on null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            // Deleted backs the soft delete in DataType.Delete, which sets it and then updates the
            // row.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
        }
    }
}
