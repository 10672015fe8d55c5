/*
 * Describes the zenvaLix_DefinitionFieldDescription table to SubSonic by registering its five
 * columns in the constructor. Each column is also exposed as a property that fetches the
 * registered column by name. Every column is non-nullable, so an insert must supply a culture
 * code, display name, description and definition field id; only the key is generated.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_DefinitionFieldDescription: culture-specific label and help
    /// text for one definition field.
    /// </summary>
    public class DefinitionFieldDescriptionTable: SubSonic.Schema.DatabaseTable {
        
        public DefinitionFieldDescriptionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_DefinitionFieldDescription", provider){
            ClassName = "DefinitionFieldDescription";
            SchemaName = "dbo";
            
            // AutoIncrement identity key, filled in by the database on insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionFieldDescriptionId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            
            
            
            // Unlike the culture code on the category property table, this one is not nullable, so
            // every description row belongs to a specific culture.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayName", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Description", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Flagged as a foreign key and shares its name with the primary key column of
            // DefinitionFieldTable.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionFieldId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
        }
        

        
        /// <summary>
        /// Returns the column registered under this exact name, so the string must stay in step
        /// with the one passed to Columns.Add above.
        /// </summary>
        public SubSonic.Schema.IColumn DefinitionFieldDescriptionId {
            get { return GetColumn("DefinitionFieldDescriptionId");}
        }
        
        public SubSonic.Schema.IColumn CultureCode {
            get { return GetColumn("CultureCode");}
        }
        
        public SubSonic.Schema.IColumn DisplayName {
            get { return GetColumn("DisplayName");}
        }
        
        public SubSonic.Schema.IColumn Description {
            get { return GetColumn("Description");}
        }
        
        public SubSonic.Schema.IColumn DefinitionFieldId {
            get { return GetColumn("DefinitionFieldId");}
        }
        
    }
}
