// Stand-in for SubSonic 3's SubSonic.Query.QueryCommand: SQL text with its parameters, ready to run on the
// provider's database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using SubSonic.DataProviders;

namespace SubSonic.Query
{
    public class QueryCommand
    {
        static int _parameterCount;

        public QueryCommand(string sql, IDataProvider provider)
        {
            CommandSql = sql;
            Provider = provider;
            Parameters = new List<QueryParameter>();
        }

        public string CommandSql { get; set; }
        public IDataProvider Provider { get; private set; }
        public List<QueryParameter> Parameters { get; private set; }

        /// <summary>Adds a parameter holding the value and returns its name; names are unique across commands,
        /// so commands can run together in one batch.</summary>
        public string AddParameter(object value)
        {
            // Each name comes from one counter shared by every command, unlike SubSonic's
            // QueryCommand, whose AddParameter takes the parameter name from the caller.
            var name = "@p" + Interlocked.Increment(ref _parameterCount);
            Parameters.Add(new QueryParameter { ParameterName = name, ParameterValue = value });
            return name;
        }

        /// <summary>An ADO.NET command on a new (closed) connection of the provider.</summary>
        public DbCommand ToDbCommand()
        {
            var cmd = Provider.CreateCommand();
            cmd.CommandText = CommandSql;
            foreach (var p in Parameters)
            {
                var dp = cmd.CreateParameter();
                dp.ParameterName = p.ParameterName;
                dp.Value = ToDbValue(p.ParameterValue);
                cmd.Parameters.Add(dp);
            }
            return cmd;
        }

        internal static object ToDbValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is Enum)
                return Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            return value;
        }

        internal DbDataReader ExecuteReader()
        {
            var cmd = ToDbCommand();
            cmd.Connection.Open();
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }

        internal object ExecuteScalar()
        {
            using (var cmd = ToDbCommand())
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                var result = cmd.ExecuteScalar();
                return result == DBNull.Value ? null : result;
            }
        }

        internal int ExecuteNonQuery()
        {
            using (var cmd = ToDbCommand())
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }

    public class QueryParameter
    {
        public string ParameterName { get; set; }
        public object ParameterValue { get; set; }
    }
}
