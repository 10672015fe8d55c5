/*
 * Describes the zenvaLix_CategoryProperty table to SubSonic. The constructor registers each column
 * with its key, type, null and identity flags, and read-only properties hand those column objects
 * back by name so queries can refer to them. Columns are registered only in the constructor, so
 * the properties work only after construction has run.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_CategoryProperty: the value of one definition field for one
    /// category.
    /// </summary>
    public class CategoryPropertyTable: SubSonic.Schema.DatabaseTable {
        
        public CategoryPropertyTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_CategoryProperty", provider){
            ClassName = "CategoryProperty";
            SchemaName = "dbo";
            
            // Identity primary key with AutoIncrement set, so the database supplies the value on
            // insert, not the caller.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CategoryPropertyId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Value", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DefinitionFieldId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            // The only nullable column in this table, so a property value may be stored with no
            // culture code next to rows that have one.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CategoryId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
        }
        

        
        /// <summary>
        /// Each getter looks up the column by the same string used in Columns.Add, so renaming a
        /// column in one place but not the other breaks the lookup.
        /// </summary>
        public SubSonic.Schema.IColumn CategoryPropertyId {
            get { return GetColumn("CategoryPropertyId");}
        }
        
        public SubSonic.Schema.IColumn Value {
            get { return GetColumn("Value");}
        }
        
        public SubSonic.Schema.IColumn DefinitionFieldId {
            get { return GetColumn("DefinitionFieldId");}
        }
        
        public SubSonic.Schema.IColumn CultureCode {
            get { return GetColumn("CultureCode");}
        }
        
        public SubSonic.Schema.IColumn CategoryId {
            get { return GetColumn("CategoryId");}
        }
        
    }
}
