// Stand-in for SQL Server's connection: a MySqlConnector connection to MariaDB (its connection string is MySqlConnector's)
// whose commands run the program's T-SQL (see SqlServerCommand).
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace SqlServer
{
    public class SqlServerConnection : DbConnection
    {
        internal readonly MySqlConnection Connection = new MySqlConnection();

        public override string ConnectionString
        {
            get { return Connection.ConnectionString; }
            set { Connection.ConnectionString = value; }
        }

        public override string Database => Connection.Database;

        public override string DataSource => Connection.DataSource;

        public override string ServerVersion => Connection.ServerVersion;

        public override ConnectionState State => Connection.State;

        public override void ChangeDatabase(string databaseName) => Connection.ChangeDatabase(databaseName);

        public override void Open() => Connection.Open();

        public override void Close() => Connection.Close();

        public override DataTable GetSchema(string collectionName) => Connection.GetSchema(collectionName);

        public override DataTable GetSchema(string collectionName, string[] restrictionValues) => Connection.GetSchema(collectionName, restrictionValues);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Connection.BeginTransaction(isolationLevel);

        public override void EnlistTransaction(System.Transactions.Transaction transaction) => Connection.EnlistTransaction(transaction);

        protected override DbCommand CreateDbCommand() => new SqlServerCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Connection.Dispose();
            base.Dispose(disposing);
        }
    }
}
