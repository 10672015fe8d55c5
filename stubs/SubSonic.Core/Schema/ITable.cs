// Stand-in for SubSonic 3's SubSonic.Schema.ITable / IColumn: a table of the database and its columns,
// as the generated entity classes describe them.
using System.Collections.Generic;
using System.Data;
using SubSonic.DataProviders;

namespace SubSonic.Schema
{
    public interface ITable
    {
        string Name { get; set; }
        string ClassName { get; set; }
        string SchemaName { get; set; }
        IDataProvider Provider { get; }
        IList<IColumn> Columns { get; }
        IColumn PrimaryKey { get; }
        IColumn GetColumn(string columnName);
    }

    public interface IColumn
    {
        string Name { get; set; }
        /// <summary>The entity property that holds the column's value (the column name unless mapped otherwise).</summary>
        string PropertyName { get; set; }
        ITable Table { get; set; }
        DbType DataType { get; set; }
        bool IsPrimaryKey { get; set; }
        bool IsNullable { get; set; }
        bool AutoIncrement { get; set; }
        bool IsForeignKey { get; set; }
    }
}
