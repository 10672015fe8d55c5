// Stand-in for SQL Server's command: keeps the statement text and parameters as given and, at each execution, runs the
// statement rewritten for MariaDB (see TSql) through MySqlConnector. A table-valued parameter (a DataTable) is read as
// a temporary table of its name, filled from its rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using MySqlConnector;

namespace SqlServer
{
    public class SqlServerCommand : DbCommand
    {
        private readonly MySqlCommand _command = new MySqlCommand();
        private SqlServerConnection _connection;

        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return _command.CommandTimeout; }
            set { _command.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _command.CommandType; }
            set { _command.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (SqlServerConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection => _command.Parameters;

        protected override DbTransaction DbTransaction
        {
            get { return _command.Transaction; }
            set { _command.Transaction = (MySqlTransaction)value; }
        }

        public override void Cancel() => _command.Cancel();

        /// <summary>
        /// Does nothing in this stub, unlike SqlCommand, which creates a prepared version of the
        /// command on the server; here each execution rewrites the statement and sends it afresh.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter() => _command.CreateParameter();

        public override int ExecuteNonQuery()
        {
            using (var command = Rewrite(new HashSet<string>()))
                return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteDbDataReader(CommandBehavior.Default))
                return reader.Read() ? reader.GetValue(0) : null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var bitColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            return new TSqlReader(Rewrite(bitColumns).ExecuteReader(behavior), bitColumns);
        }

        private MySqlCommand Rewrite(ISet<string> bitColumns)
        {
            var command = new MySqlCommand { Connection = _connection.Connection, Transaction = _command.Transaction ?? _connection.Enlisted, CommandTimeout = CommandTimeout, CommandType = CommandType };
            var tables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (MySqlParameter parameter in _command.Parameters)
                if (parameter.Value is DataTable table)
                    tables.Add(Fill("@" + parameter.ParameterName.TrimStart('@', '?'), table));
                else
                    command.Parameters.Add(parameter.Clone());
            command.CommandText = CommandType == CommandType.Text ? TSql.Rewrite(CommandText, command.Parameters, tables, bitColumns) : CommandText;
            return command;
        }

        /// <summary>Makes the temporary table of a table-valued parameter, with its rows.</summary>
        private string Fill(string name, DataTable table)
        {
            using (var command = new MySqlCommand { Connection = _connection.Connection, Transaction = _command.Transaction ?? _connection.Enlisted })
            {
                var columns = table.Columns.Cast<DataColumn>().Select(x => "`" + x.ColumnName + "` " + (x.DataType == typeof(Guid) ? "CHAR(36)" : x.DataType == typeof(int) || x.DataType == typeof(long) ? "BIGINT" : "VARCHAR(4000)"));
                command.CommandText = "CREATE OR REPLACE TEMPORARY TABLE `" + name + "` (" + string.Join(", ", columns) + ");";
                var rows = table.Rows.Cast<DataRow>().Select((row, i) => "(" + string.Join(", ", row.ItemArray.Select((value, j) => command.Parameters.AddWithValue("@r" + i + "_" + j, value).ParameterName)) + ")").ToList();
                if (rows.Count > 0)
                    command.CommandText += " INSERT INTO `" + name + "` VALUES " + string.Join(", ", rows) + ";";
                command.ExecuteNonQuery();
            }
            return name;
        }
    }
}
