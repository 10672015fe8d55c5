/*
 * Describes the zenvaLix_DefinitionField table to SubSonic. The constructor registers ten columns
 * in order, and a read-only property for each returns the matching registered column by name. The
 * database generates the key. The data type id, owning definition id, name, four display and
 * search flags, sort order and deleted flag are all non-nullable and must be set on insert.
 * Nothing in this class filters on the Deleted flag; it is only a column beside the data.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_DefinitionField: one custom field of a definition, with its
    /// data type and display flags.
    /// </summary>
    public class DefinitionFieldTable: SubSonic.Schema.DatabaseTable {
        
        public DefinitionFieldTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_DefinitionField", provider){
            ClassName = "DefinitionField";
            SchemaName = "dbo";
            
            // Marked both primary key and foreign key; it is the auto-incremented identity, and
            // its name matches the DefinitionFieldId foreign key columns in the description and
            // category property tables.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionFieldId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = true
            });
            
            
            
            
            // Non-nullable foreign key, so each field must reference a data type id when it is
            // saved.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DataTypeId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            // Links the field to its definition; DefinitionTable's key column has this same name.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // The four Boolean flags from here on are non-nullable, so an insert must give each
            // one an explicit true or false rather than leave it unset.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayOnSite", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Multilingual", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("RenderInEditor", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Searchable", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Integer ordering value that is not nullable, so a field with no chosen order still
            // needs a number, for example 0.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("SortOrder", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
        }
        

        
        /// <summary>
        /// Each property returns the column registered under its literal name, so the property
        /// string and the string in Columns.Add must be renamed together.
        /// </summary>
        public SubSonic.Schema.IColumn DefinitionFieldId {
            get { return GetColumn("DefinitionFieldId");}
        }
        
        public SubSonic.Schema.IColumn DataTypeId {
            get { return GetColumn("DataTypeId");}
        }
        
        public SubSonic.Schema.IColumn DefinitionId {
            get { return GetColumn("DefinitionId");}
        }
        
        public SubSonic.Schema.IColumn Name {
            get { return GetColumn("Name");}
        }
        
        public SubSonic.Schema.IColumn DisplayOnSite {
            get { return GetColumn("DisplayOnSite");}
        }
        
        public SubSonic.Schema.IColumn Multilingual {
            get { return GetColumn("Multilingual");}
        }
        
        public SubSonic.Schema.IColumn RenderInEditor {
            get { return GetColumn("RenderInEditor");}
        }
        
        public SubSonic.Schema.IColumn Searchable {
            get { return GetColumn("Searchable");}
        }
        
        public SubSonic.Schema.IColumn SortOrder {
            get { return GetColumn("SortOrder");}
        }
        
        public SubSonic.Schema.IColumn Deleted {
            get { return GetColumn("Deleted");}
        }
        
    }
}
