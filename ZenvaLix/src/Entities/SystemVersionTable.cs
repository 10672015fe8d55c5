/*
 * Describes the zenvaLix_SystemVersion table to SubSonic as a single integer column.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_SystemVersion, mapped to the SystemVersion class.
    /// </summary>
    public class SystemVersionTable: SubSonic.Schema.DatabaseTable {
        
        public SystemVersionTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_SystemVersion", provider){
            ClassName = "SystemVersion";
            SchemaName = "dbo";
            
            // SchemaVersion is both the only column and the key, and is not AutoIncrement, so
            // whoever writes a row supplies the number.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("SchemaVersion", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
