/*
 * Describes the three-column zenvaLix_DefinitionType table to SubSonic and exposes each registered
 * column through a property that fetches it by name.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_DefinitionType, the fixed set of kinds a definition can belong
    /// to.
    /// </summary>
    public class DefinitionTypeTable: SubSonic.Schema.DatabaseTable {
        
        public DefinitionTypeTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_DefinitionType", provider){
            ClassName = "DefinitionType";
            SchemaName = "dbo";
            
            // Unlike the auto-numbered keys in the definition and field tables, AutoIncrement is
            // false here, so the caller must supply the id on insert;
            // DefinitionTable.DefinitionTypeId holds these values.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionTypeId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Non-nullable deleted flag; nothing in this class excludes rows where it is true.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
        }
        

        
        /// <summary>
        /// The getter's string must match the name registered above.
        /// </summary>
        public SubSonic.Schema.IColumn DefinitionTypeId {
            get { return GetColumn("DefinitionTypeId");}
        }
        
        public SubSonic.Schema.IColumn Name {
            get { return GetColumn("Name");}
        }
        
        public SubSonic.Schema.IColumn Deleted {
            get { return GetColumn("Deleted");}
        }
        
    }
}
