// Stand-in for SubSonic 3's SubSonic.Schema.DatabaseColumn: one column of a registered table.
using System.Data;

namespace SubSonic.Schema
{
    public class DatabaseColumn : IColumn
    {
        string _propertyName;

        public DatabaseColumn(string columnName, ITable table)
        {
            Name = columnName;
            Table = table;
        }

        public string Name { get; set; }
        public string PropertyName { get { return _propertyName ?? Name; } set { _propertyName = value; } }
        public ITable Table { get; set; }
        public DbType DataType { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsNullable { get; set; }
        public bool AutoIncrement { get; set; }
        public bool IsForeignKey { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
