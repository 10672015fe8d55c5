using System;
using System.Data.SqlClient;
using ZenvaLix.Installer;

namespace ZenvaLix.Installer
{
    public class SqlCommand
    {
        private readonly ConnectionStringLocator _connectionStringLocator;

        public SqlCommand(ConnectionStringLocator connectionStringLocator)
        {
            _connectionStringLocator = connectionStringLocator;
        }

        public void ExecuteNonquery(string command)
        {
            using (var connection = new SqlConnection(_connectionStringLocator.Locate()))
            {
                // Fully qualified because this class is itself named SqlCommand; the short name
                // here would resolve to this installer type, not the ADO.NET command.
                var sqlCommand = new System.Data.SqlClient.SqlCommand(command, connection);
                // Any failure, including opening the connection, is passed on to the caller, so
                // callers learn that the statement did not run.
                try
                {
                    connection.Open();
                    sqlCommand.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
    }
}
