// Stand-in for the types that SQL Server's reader gives where MariaDB's differ: a column that the statement casts to
// bit (MariaDB reads 1 or 0) and a TINYINT that MariaDB computes, e.g. a UNION of bit columns (the schema's only TINYINT
// columns are its bits, TINYINT(1)), are Booleans, and an integer that MariaDB computes as BIGINT (the schema holds no
// BIGINT column) is an int, as T-SQL types them. Every other value is given as MySqlConnector reads it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using MySqlConnector;

namespace SqlServer
{
    internal class TSqlReader : DbDataReader
    {
        private readonly MySqlDataReader _reader;
        private readonly ISet<string> _bitColumns;
        private Type[] _types;

        public TSqlReader(MySqlDataReader reader, ISet<string> bitColumns)
        {
            _reader = reader;
            _bitColumns = bitColumns;
            Describe();
        }

        private void Describe()
        {
            _types = _reader.FieldCount == 0 ? new Type[0] : _reader.GetColumnSchema()
                .Select(x => _bitColumns.Contains(x.ColumnName) || x.DataType == typeof(sbyte) ? typeof(bool) : x.DataType == typeof(long) ? typeof(int) : null).ToArray();
        }

        public override object GetValue(int ordinal)
        {
            var value = _reader.GetValue(ordinal);
            return _types[ordinal] == null || value is DBNull ? value : Convert.ChangeType(value, _types[ordinal]);
        }

        public override int GetValues(object[] values)
        {
            var count = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool NextResult()
        {
            var next = _reader.NextResult();
            Describe();
            return next;
        }

        public override Type GetFieldType(int ordinal) => _types[ordinal] ?? _reader.GetFieldType(ordinal);
        /// <summary>
        /// GetBoolean and GetInt32 convert whatever the column holds, such as a long or a decimal,
        /// while SqlClient's getters throw InvalidCastException unless the column already has that
        /// type.
        /// </summary>
        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal));
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override int FieldCount => _reader.FieldCount;
        public override bool HasRows => _reader.HasRows;
        public override bool IsClosed => _reader.IsClosed;
        public override int RecordsAffected => _reader.RecordsAffected;
        public override int Depth => _reader.Depth;
        public override byte GetByte(int ordinal) => _reader.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => _reader.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        /// <summary>
        /// Gives MariaDB's type name, not the T-SQL one, even for a column that this reader reports
        /// as bool or int.
        /// </summary>
        public override string GetDataTypeName(int ordinal) => _reader.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => _reader.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _reader.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _reader.GetDouble(ordinal);
        public override float GetFloat(int ordinal) => _reader.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _reader.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _reader.GetInt16(ordinal);
        /// <summary>
        /// Also reads a computed BIGINT that this reader types as int, whereas SqlClient's GetInt64
        /// throws InvalidCastException on an int column.
        /// </summary>
        public override long GetInt64(int ordinal) => _reader.GetInt64(ordinal);
        public override string GetName(int ordinal) => _reader.GetName(ordinal);
        public override int GetOrdinal(string name) => _reader.GetOrdinal(name);
        public override string GetString(int ordinal) => _reader.GetString(ordinal);
        public override bool IsDBNull(int ordinal) => _reader.IsDBNull(ordinal);
        public override bool Read() => _reader.Read();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override DataTable GetSchemaTable() => _reader.GetSchemaTable();
        public override void Close() => _reader.Close();
    }
}
