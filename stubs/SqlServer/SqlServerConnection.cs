// Stand-in for SQL Server's connection: a MySqlConnector connection to MariaDB (its connection string is MySqlConnector's)
// whose commands run the program's T-SQL (see SqlServerCommand). As SQL Server's client does, it takes part in the ambient
// System.Transactions transaction by a local transaction of its own, committed or rolled back with it (MySqlConnector's own
// enlistment, by XA transactions, fails at commit under Mono's System.Transactions).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Transactions;
using MySqlConnector;

namespace SqlServer
{
    public class SqlServerConnection : DbConnection
    {
        internal readonly MySqlConnection Connection = new MySqlConnection();

        public override string ConnectionString
        {
            get { return Connection.ConnectionString; }
            set { Connection.ConnectionString = new MySqlConnectionStringBuilder(value) { AutoEnlist = false }.ConnectionString; }
        }

        public override string Database => Connection.Database;

        public override string DataSource => Connection.DataSource;

        public override string ServerVersion => Connection.ServerVersion;

        public override ConnectionState State => Connection.State;

        public override void ChangeDatabase(string databaseName) => Connection.ChangeDatabase(databaseName);

        public override void Open()
        {
            Connection.Open();
            EnlistTransaction(Transaction.Current);
        }

        public override void Close() => Connection.Close();

        public override DataTable GetSchema(string collectionName) => Connection.GetSchema(collectionName);

        public override DataTable GetSchema(string collectionName, string[] restrictionValues) => Connection.GetSchema(collectionName, restrictionValues);

        protected override DbTransaction BeginDbTransaction(System.Data.IsolationLevel isolationLevel) => Connection.BeginTransaction(isolationLevel);

        /// <summary>The local transaction that stands for the ambient transaction the connection is enlisted in.</summary>
        internal MySqlTransaction Enlisted;

        public override void EnlistTransaction(Transaction transaction)
        {
            if (transaction == null || Enlisted != null)
                return;
            Enlisted = Connection.BeginTransaction();
            Enlistment.For(transaction).Add(this);
        }

        /// <summary>
        /// One durable resource per transaction, ending the local transactions of its connections: Mono commits it before its
        /// volatile resources (among them NHibernate's session, whose completion rolls the transaction back on Mono).
        /// </summary>
        private class Enlistment : List<SqlServerConnection>, ISinglePhaseNotification
        {
            private static readonly Guid ResourceManager = new Guid("5d2b6c3e-4f5a-4a8e-9b0c-2e7f1d3a6c41");
            private static readonly Dictionary<string, Enlistment> Open = new Dictionary<string, Enlistment>();
            private string _transaction;

            public static Enlistment For(Transaction transaction)
            {
                lock (Open)
                {
                    var id = transaction.TransactionInformation.LocalIdentifier;
                    if (!Open.TryGetValue(id, out var enlistment))
                    {
                        Open[id] = enlistment = new Enlistment { _transaction = id };
                        transaction.EnlistDurable(ResourceManager, enlistment, EnlistmentOptions.None);
                    }
                    return enlistment;
                }
            }

            public void Prepare(PreparingEnlistment preparingEnlistment) => preparingEnlistment.Prepared();

            public void SinglePhaseCommit(SinglePhaseEnlistment singlePhaseEnlistment)
            {
                End(true);
                singlePhaseEnlistment.Committed();
            }

            public void Commit(System.Transactions.Enlistment enlistment) => End(true, enlistment);

            public void Rollback(System.Transactions.Enlistment enlistment) => End(false, enlistment);

            public void InDoubt(System.Transactions.Enlistment enlistment) => End(false, enlistment);

            private void End(bool commit, System.Transactions.Enlistment enlistment = null)
            {
                lock (Open)
                    Open.Remove(_transaction);
                foreach (var connection in this)
                {
                    var local = connection.Enlisted;
                    connection.Enlisted = null;
                    if (local != null && commit)
                        local.Commit();
                    else if (local?.Connection != null)
                        local.Rollback();
                }
                Clear();
                enlistment?.Done();
            }
        }

        protected override DbCommand CreateDbCommand() => new SqlServerCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Connection.Dispose();
            base.Dispose(disposing);
        }
    }
}
