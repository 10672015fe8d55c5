// Stand-in for SubSonic 3's SubSonic.DataProviders.IDataProvider: the configured database (a connection
// string and an ADO.NET factory) with the table schema registered for it.
using System.Data.Common;
using SubSonic.Schema;

namespace SubSonic.DataProviders
{
    public interface IDataProvider
    {
        string ConnectionString { get; }
        DbProviderFactory Factory { get; }
        DatabaseSchema Schema { get; }

        /// <summary>A table registered in Schema, found by its table name or class name (any case).</summary>
        ITable FindTable(string tableName);

        /// <summary>The table for an entity type: registered, or read from the type's properties.</summary>
        ITable FindOrCreateTable(System.Type type);

        DbConnection CreateConnection();
        DbCommand CreateCommand();
    }
}
