/*
 * Builds the test database once per run. Database drops and recreates the database named in the
 * configured connection string and loads schema.sql into it. DatabaseCollection makes it the
 * fixture of the xUnit collection "database".
 */
using System;
using System.Configuration;
using System.IO;
using MySqlConnector;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The test database: zenvalix_tests on the MariaDB that "./start database" brings up, made
    /// anew from the schema script once per run.
    /// </summary>
    public class Database
    {
        public Database()
        {
            // The zenvaLix connection string is used when present, otherwise umbracoDbDSN.
            var connectionString = new MySqlConnectionStringBuilder((ConfigurationManager.ConnectionStrings["zenvaLix"] ?? ConfigurationManager.ConnectionStrings["umbracoDbDSN"]).ConnectionString);
            var name = connectionString.Database;
            // The database name is cleared so the connection can open even when that database does
            // not exist yet.
            connectionString.Database = "";
            using (var connection = new MySqlConnection(connectionString.ConnectionString))
            {
                connection.Open();
                Execute(connection, "DROP DATABASE IF EXISTS " + name + "; CREATE DATABASE " + name + "; USE " + name + ";");
                Execute(connection, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
            }
        }

        private static void Execute(MySqlConnection connection, string sql)
        {
            using (var command = new MySqlCommand(sql, connection))
                command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// xUnit builds one Database for all classes in this collection before the first of them runs,
    /// and does not run those classes in parallel with each other.
    /// </summary>
    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<Database>
    {
    }
}
