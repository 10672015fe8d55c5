extern alias infrastructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using infrastructure::ZenvaLix.Infrastructure.Configuration;

namespace ZenvaLix.Installer
{
    /// <summary>A script that brings the database to its schema version.</summary>
    public class DatabaseMigration
    {
        public DatabaseMigration(int schemaVersion, string name, string sql)
        {
            SchemaVersion = schemaVersion;
            Name = name;
            Sql = sql;
        }

        public int SchemaVersion { get; private set; }

        public string Name { get; private set; }

        public string Sql { get; private set; }
    }

    public class MigrationLoader
    {
        /// <summary>
        /// The SQL scripts of the folder (not its sub-folders) whose name starts with the schema version they bring the
        /// database to, such as "1.schema.sql", in the order of those versions.
        /// </summary>
        public IList<DatabaseMigration> GetDatabaseMigrations(DirectoryInfo directory)
        {
            var migrations = new List<DatabaseMigration>();
            foreach (var file in directory.GetFiles("*.sql"))
            {
                int schemaVersion;
                if (int.TryParse(file.Name.Split('.')[0], out schemaVersion))
                {
                    migrations.Add(new DatabaseMigration(schemaVersion, file.Name, File.ReadAllText(file.FullName)));
                }
            }
            return migrations.OrderBy(x => x.SchemaVersion).ToList();
        }
    }

    /// <summary>The database's versions: its schema version and the ZenvaLix version it was installed for (zenvaLix_SystemVersion).</summary>
    internal static class SystemVersion
    {
        public static DbConnection Open(InstallationConnectionStringLocator connectionStringLocator)
        {
            var connection = DbConnectionFactory.Create(connectionStringLocator.LocateConnectionString());
            connection.Open();
            return connection;
        }

        /// <summary>The value of the query, or null when the database has no ZenvaLix tables yet.</summary>
        public static object Read(DbConnection connection, string sql)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                try
                {
                    var value = command.ExecuteScalar();
                    return value == DBNull.Value ? null : value;
                }
                catch (DbException)
                {
                    if (TableExists(connection, "zenvaLix_SystemVersion"))
                    {
                        throw;
                    }
                    return null;
                }
            }
        }

        private static bool TableExists(DbConnection connection, string tableName)
        {
            // The tables of the connection's own database only (SQL Server names it as the catalog, MySQL as the schema).
            return connection.GetSchema("Tables").Rows.Cast<DataRow>().Any(row => string.Equals(row["TABLE_NAME"] as string, tableName, StringComparison.OrdinalIgnoreCase)
                && (string.Equals(row["TABLE_CATALOG"] as string, connection.Database, StringComparison.OrdinalIgnoreCase) || string.Equals(row["TABLE_SCHEMA"] as string, connection.Database, StringComparison.OrdinalIgnoreCase)));
        }
    }

    /// <summary>Runs the migrations that the database has not had yet, in their order.</summary>
    public class DbInstallerCore
    {
        private readonly InstallationConnectionStringLocator _connectionStringLocator;
        private readonly IList<DatabaseMigration> _migrations;
        private readonly IInstallerLoggingService _loggingService;

        public DbInstallerCore(InstallationConnectionStringLocator connectionStringLocator, IList<DatabaseMigration> migrations, IInstallerLoggingService loggingService)
        {
            _connectionStringLocator = connectionStringLocator;
            _migrations = migrations;
            _loggingService = loggingService;
        }

        public void InstallDatabase()
        {
            using (var connection = SystemVersion.Open(_connectionStringLocator))
            {
                var schemaVersion = Convert.ToInt32(SystemVersion.Read(connection, "SELECT MAX(SchemaVersion) FROM zenvaLix_SystemVersion") ?? 0);
                foreach (var migration in _migrations.Where(x => x.SchemaVersion > schemaVersion))
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = migration.Sql;
                        command.ExecuteNonQuery();
                    }
                    _loggingService.Information<DbInstallerCore>("Database migration {Name} done.", migration.Name);
                }
            }
        }
    }

    public class RuntimeVersionChecker
    {
        private readonly InstallationConnectionStringLocator _connectionStringLocator;
        private readonly IInstallerLoggingService _loggingService;

        public RuntimeVersionChecker(InstallationConnectionStringLocator connectionStringLocator, IInstallerLoggingService loggingService)
        {
            _connectionStringLocator = connectionStringLocator;
            _loggingService = loggingService;
        }

        /// <summary>The version of the ZenvaLix assembly the site runs.</summary>
        public Version GetZenvalixRuntimeAssemblyVersion()
        {
            return Assembly.Load("ZenvaLix").GetName().Version;
        }

        /// <summary>The ZenvaLix version the database was installed for; 0.0.0.0 when it has none.</summary>
        public Version GetZenvalixDatabaseAssemblyVersion()
        {
            using (var connection = SystemVersion.Open(_connectionStringLocator))
            {
                var version = (string)SystemVersion.Read(connection, "SELECT AssemblyVersion FROM zenvaLix_SystemVersion");
                if (version == null)
                {
                    _loggingService.Information<RuntimeVersionChecker>("The database holds no ZenvaLix version.");
                }
                return new Version(version ?? "0.0.0.0");
            }
        }
    }

    public class UpdateService
    {
        private readonly InstallationConnectionStringLocator _connectionStringLocator;
        private readonly RuntimeVersionChecker _runtimeVersionChecker;
        private readonly IDatabaseAvailabilityService _databaseAvailabilityService;

        public UpdateService(InstallationConnectionStringLocator connectionStringLocator, RuntimeVersionChecker runtimeVersionChecker, IDatabaseAvailabilityService databaseAvailabilityService)
        {
            _connectionStringLocator = connectionStringLocator;
            _runtimeVersionChecker = runtimeVersionChecker;
            _databaseAvailabilityService = databaseAvailabilityService;
        }

        /// <summary>True when the host's database is set up and a connection string to it is found.</summary>
        public bool ZenvalixCanInstallOrUpdate()
        {
            if (!_databaseAvailabilityService.IsAvailable())
            {
                return false;
            }
            try
            {
                return !string.IsNullOrEmpty(_connectionStringLocator.LocateConnectionString());
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>True when the database was installed for another ZenvaLix version than the one the site runs, or for none.</summary>
        public bool UpdateIsNeeded()
        {
            return _runtimeVersionChecker.GetZenvalixDatabaseAssemblyVersion() != _runtimeVersionChecker.GetZenvalixRuntimeAssemblyVersion();
        }

        public void UpdateAssemblyVersion(string assemblyVersion)
        {
            using (var connection = SystemVersion.Open(_connectionStringLocator))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "UPDATE zenvaLix_SystemVersion SET AssemblyVersion = @assemblyVersion";
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@assemblyVersion";
                parameter.Value = assemblyVersion;
                command.Parameters.Add(parameter);
                command.ExecuteNonQuery();
            }
        }
    }
}
