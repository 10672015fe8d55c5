using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Installer
{
    /// <summary>A script of the install folder that brings the database to its schema version.</summary>
    public class DatabaseMigration
    {
        public int SchemaVersion { get; set; }

        public string Name { get; set; }

        public string Sql { get; set; }
    }

    public class MigrationLoader
    {
        /// <summary>
        /// The SQL scripts of the folder whose name starts with the schema version they bring the database to, such as
        /// "1.schema.sql", in the order of those versions.
        /// </summary>
        public IList<DatabaseMigration> GetDatabaseMigrations(string path)
        {
            var migrations = new List<DatabaseMigration>();
            foreach (var file in Directory.GetFiles(path, "*.sql"))
            {
                int schemaVersion;
                if (int.TryParse(Path.GetFileName(file).Split('.')[0], out schemaVersion))
                {
                    migrations.Add(new DatabaseMigration { SchemaVersion = schemaVersion, Name = Path.GetFileName(file), Sql = File.ReadAllText(file) });
                }
            }
            return migrations.OrderBy(x => x.SchemaVersion).ToList();
        }
    }

    /// <summary>
    /// Runs, in their order, the migrations of a higher schema version than the database's (the highest SchemaVersion of
    /// zenvaLix_SystemVersion; none before ZenvaLix's tables are there), on the connection string it is given, through
    /// the configured provider (zenvaLix:DbProvider).
    /// </summary>
    public class DbInstaller
    {
        private readonly string _connectionString;
        private readonly IList<DatabaseMigration> _migrations;
        private readonly IInstallerLoggingService _loggingService;

        public DbInstaller(string connectionString, IList<DatabaseMigration> migrations, IInstallerLoggingService loggingService)
        {
            _connectionString = connectionString;
            _migrations = migrations;
            _loggingService = loggingService;
        }

        public DbInstaller(string connectionString, IList<DatabaseMigration> migrations, ILoggingService loggingService)
            : this(connectionString, migrations, new InstallerLoggingServiceAdapter(loggingService))
        {
        }

        public void InstallDatabase()
        {
            using (var connection = DbConnectionFactory.Create(_connectionString))
            {
                connection.Open();
                var schemaVersion = 0;
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT MAX(SchemaVersion) FROM zenvaLix_SystemVersion";
                    try
                    {
                        var value = command.ExecuteScalar();
                        schemaVersion = value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
                    }
                    catch (System.Data.Common.DbException)
                    {
                    }
                }
                foreach (var migration in _migrations.Where(x => x.SchemaVersion > schemaVersion))
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = migration.Sql;
                        command.ExecuteNonQuery();
                    }
                    _loggingService.Log<DbInstaller>("Database migration " + migration.Name + " done.");
                }
            }
        }
    }
}
