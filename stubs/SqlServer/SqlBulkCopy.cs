// Stand-in for SQL Server's SqlBulkCopy (the members the program calls), on a connection of the stand-in's provider:
// MySqlConnector's bulk copy into the destination table, its name read as T-SQL (see TSql). As SqlBulkCopy without
// column mappings, the source's columns go to the destination's columns in order, and the destination's identity is
// given by the server.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using MySqlConnector;

namespace SqlServer
{
    public class SqlBulkCopy
    {
        private readonly DbConnection _connection;

        public SqlBulkCopy(DbConnection connection)
        {
            _connection = connection;
        }

        public string DestinationTableName { get; set; }

        /// <summary>MariaDB loads all the rows in one stream (LOAD DATA), not in batches.</summary>
        public int BatchSize { get; set; }

        public int BulkCopyTimeout { get; set; }

        public void WriteToServer(DataTable table, DataRowState rowState)
        {
            var connection = ((SqlServerConnection)_connection).Connection;
            var name = TSql.Rewrite(DestinationTableName, null, new string[0], new HashSet<string>());
            var bulkCopy = new MySqlBulkCopy(connection) { DestinationTableName = name, BulkCopyTimeout = BulkCopyTimeout };
            using (var command = new MySqlCommand("SELECT * FROM " + name + " LIMIT 0", connection))
            using (var reader = command.ExecuteReader(CommandBehavior.KeyInfo))
                foreach (var column in reader.GetSchemaTable().Rows.Cast<DataRow>().Take(table.Columns.Count))
                    if (!(bool)column["IsAutoIncrement"])
                        bulkCopy.ColumnMappings.Add(new MySqlBulkCopyColumnMapping((int)column["ColumnOrdinal"], (string)column["ColumnName"]));
            bulkCopy.WriteToServer(table.Rows.Cast<DataRow>().Where(row => row.RowState == rowState), table.Columns.Count);
        }
    }
}
