// Stand-in for SubSonic 3's data provider: opens connections through an ADO.NET factory (MySqlConnector
// for the MariaDB database here) and keeps the tables registered for the database.
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Linq;
using SubSonic.Schema;

namespace SubSonic.DataProviders
{
    public class DbDataProvider : IDataProvider
    {
        readonly ConcurrentDictionary<Type, ITable> _typeTables = new ConcurrentDictionary<Type, ITable>();

        public DbDataProvider(string connectionString, DbProviderFactory factory)
        {
            ConnectionString = connectionString;
            Factory = factory;
            Schema = new DatabaseSchema();
        }

        public string ConnectionString { get; private set; }
        public DbProviderFactory Factory { get; private set; }
        public DatabaseSchema Schema { get; private set; }

        public ITable FindTable(string tableName)
        {
            lock (Schema.Tables)
            {
                return Schema.Tables.FirstOrDefault(t => string.Equals(t.Name, tableName, StringComparison.OrdinalIgnoreCase))
                       ?? Schema.Tables.FirstOrDefault(t => string.Equals(t.ClassName, tableName, StringComparison.OrdinalIgnoreCase));
            }
        }

        public ITable FindOrCreateTable(Type type)
        {
            return _typeTables.GetOrAdd(type, t =>
            {
                var attr = (SubSonic.SqlGeneration.Schema.SubSonicTableNameOverrideAttribute)
                    Attribute.GetCustomAttribute(t, typeof(SubSonic.SqlGeneration.Schema.SubSonicTableNameOverrideAttribute));
                return FindTable(t.Name)
                       ?? (attr != null ? FindTable(attr.TableName) : null)
                       ?? DatabaseTable.FromType(t, attr != null ? attr.TableName : t.Name, this);
            });
        }

        public DbConnection CreateConnection()
        {
            var cn = Factory.CreateConnection();
            cn.ConnectionString = ConnectionString;
            return cn;
        }

        public DbCommand CreateCommand()
        {
            var cmd = Factory.CreateCommand();
            cmd.Connection = CreateConnection();
            return cmd;
        }
    }
}
