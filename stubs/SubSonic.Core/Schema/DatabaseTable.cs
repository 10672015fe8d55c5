// Stand-in for SubSonic 3's SubSonic.Schema.DatabaseTable: a table with its columns, either declared by a
// generated *Table class or read from an entity type's properties and SubSonic attributes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using SubSonic.DataProviders;

namespace SubSonic.Schema
{
    public class DatabaseTable : ITable
    {
        public DatabaseTable(string tableName, IDataProvider provider)
        {
            Name = tableName;
            Provider = provider;
            Columns = new List<IColumn>();
        }

        public string Name { get; set; }
        public string ClassName { get; set; }
        public string SchemaName { get; set; }
        public IDataProvider Provider { get; private set; }
        public IList<IColumn> Columns { get; private set; }

        public IColumn PrimaryKey
        {
            get { return Columns.FirstOrDefault(c => c.IsPrimaryKey); }
        }

        public IColumn GetColumn(string columnName)
        {
            return Columns.FirstOrDefault(c => string.Equals(c.Name, columnName, StringComparison.OrdinalIgnoreCase));
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// A table read from an entity type: each public read/write property of a value type, string or
        /// byte[] is a column. [SubSonicPrimaryKey] marks the key (else the property named type name + "Id",
        /// or "Id"); an int key is numbered by the database.
        /// </summary>
        internal static DatabaseTable FromType(Type type, string tableName, IDataProvider provider)
        {
            var table = new DatabaseTable(tableName, provider) { ClassName = type.Name };
            var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsColumnType(p.PropertyType)
                            )
                .ToList();
            var key = props.FirstOrDefault(p => p.IsDefined(typeof(SubSonicPrimaryKeyAttribute), true))
                      ?? props.FirstOrDefault(p => string.Equals(p.Name, type.Name + "Id", StringComparison.OrdinalIgnoreCase))
                      ?? props.FirstOrDefault(p => string.Equals(p.Name, "Id", StringComparison.OrdinalIgnoreCase));
            foreach (var p in props)
            {
                var nameAttr = (SubSonicColumnNameAttribute)Attribute.GetCustomAttribute(p, typeof(SubSonicColumnNameAttribute));
                var typeAttr = (SubSonicDataTypeAttribute)Attribute.GetCustomAttribute(p, typeof(SubSonicDataTypeAttribute));
                var underlying = Nullable.GetUnderlyingType(p.PropertyType);
                table.Columns.Add(new DatabaseColumn(nameAttr != null ? nameAttr.ColumnName : p.Name, table)
                {
                    PropertyName = p.Name,
                    DataType = typeAttr != null ? typeAttr.DbType : DbTypeOf(underlying ?? p.PropertyType),
                    IsPrimaryKey = p == key,
                    AutoIncrement = p == key && (p.PropertyType == typeof(int) || p.PropertyType == typeof(long)),
                    IsNullable = p != key && (underlying != null || !p.PropertyType.IsValueType),
                    IsForeignKey = p.IsDefined(typeof(SubSonicForeignKeyAttribute), true)
                });
            }
            return table;
        }

        internal static bool IsColumnType(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
                   || t == typeof(Guid) || t == typeof(byte[]) || t == typeof(DateTimeOffset) || t == typeof(TimeSpan);
        }

        static DbType DbTypeOf(Type t)
        {
            if (t.IsEnum) return DbType.Int32;
            if (t == typeof(string)) return DbType.String;
            if (t == typeof(bool)) return DbType.Boolean;
            if (t == typeof(int)) return DbType.Int32;
            if (t == typeof(long)) return DbType.Int64;
            if (t == typeof(short)) return DbType.Int16;
            if (t == typeof(byte)) return DbType.Byte;
            if (t == typeof(decimal)) return DbType.Decimal;
            if (t == typeof(double)) return DbType.Double;
            if (t == typeof(float)) return DbType.Single;
            if (t == typeof(DateTime)) return DbType.DateTime;
            if (t == typeof(Guid)) return DbType.Guid;
            if (t == typeof(byte[])) return DbType.Binary;
            return DbType.Object;
        }
    }
}
