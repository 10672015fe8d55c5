/*
 * Describes the zenvaLix_Definition table to SubSonic by registering six columns in the
 * constructor. Each column is exposed through a property that looks up the registered column by
 * name. Every column is non-nullable, so a saved definition always carries a name, a definition
 * type id, a description, a deleted flag and a sort order; the database supplies the key.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_Definition, a named group of custom fields classified by a
    /// definition type.
    /// </summary>
    public class DefinitionTable: SubSonic.Schema.DatabaseTable {
        
        public DefinitionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_Definition", provider){
            ClassName = "Definition";
            SchemaName = "dbo";
            
            // Identity primary key that is also flagged as a foreign key; DefinitionFieldTable's
            // DefinitionId column uses the same name.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = true
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Refers to a DefinitionType row by its key, which DefinitionTypeTable does not
            // auto-increment, so those ids are assigned when the type rows are inserted.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionTypeId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            // Not nullable, so a definition without a description still needs a value in this
            // column.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Description", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("SortOrder", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
        }
        

        
        /// <summary>
        /// Looks up the column by the same literal passed to Columns.Add, so both must change
        /// together on a rename.
        /// </summary>
        public SubSonic.Schema.IColumn DefinitionId {
            get { return GetColumn("DefinitionId");}
        }
        
        public SubSonic.Schema.IColumn Name {
            get { return GetColumn("Name");}
        }
        
        public SubSonic.Schema.IColumn DefinitionTypeId {
            get { return GetColumn("DefinitionTypeId");}
        }
        
        public SubSonic.Schema.IColumn Description {
            get { return GetColumn("Description");}
        }
        
        public SubSonic.Schema.IColumn Deleted {
            get { return GetColumn("Deleted");}
        }
        
        public SubSonic.Schema.IColumn SortOrder {
            get { return GetColumn("SortOrder");}
        }
        
    }
}
