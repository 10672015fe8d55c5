/*
 * Wraps one database connection that is opened on construction and closed on Dispose, and runs
 * multi-result-set queries on it through Dapper.
 */
using System.Data.Common;
using Dapper;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;


namespace ZenvaLix.SqlMultiReaderConnector.Implementations.Dapper
{
    internal class SqlConnectionWrapper : ISqlMultireaderConnection
    {
        private readonly DbConnection _sqlConnection;
        public SqlConnectionWrapper(string connectionString)
        {
            _sqlConnection = DbConnectionFactory.Create(connectionString);
            _sqlConnection.Open();
        }
        public void Dispose()
        {
            _sqlConnection.Close();
        }

        public ISqlMultiReader QueryMultiple(string sql, object parameters = null)
        {
            // Result sets are read from the returned reader in query order, and this connection
            // must still be open while they are read.
            return new SqlMultiReader(_sqlConnection.QueryMultiple(sql, param: parameters));
        }
    }
}
