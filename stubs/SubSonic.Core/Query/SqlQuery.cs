// Stand-in for SubSonic 3's SubSonic.Query.SqlQuery and its Select / Insert / Update / Delete forms: a
// statement on one table, built into parameterised SQL and run on the provider's database.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SubSonic.DataProviders;
using SubSonic.Schema;

namespace SubSonic.Query
{
    public interface ISqlQuery
    {
        QueryCommand GetCommand();
    }

    public class SqlQuery : ISqlQuery
    {
        public SqlQuery(IDataProvider provider)
        {
            Provider = provider;
            Constraints = new List<Constraint>();
        }

        public IDataProvider Provider { get; private set; }
        public string TableName { get; set; }
        public List<Constraint> Constraints { get; private set; }

        public SqlQuery From(string tableName)
        {
            var table = Provider.FindTable(tableName);
            TableName = table != null ? table.Name : tableName;
            return this;
        }

        public SqlQuery From<T>()
        {
            TableName = Provider.FindOrCreateTable(typeof(T)).Name;
            return this;
        }

        public QueryCommand GetCommand()
        {
            var cmd = new QueryCommand(null, Provider);
            cmd.CommandSql = Build(cmd);
            return cmd;
        }

        public DbDataReader ExecuteReader()
        {
            return GetCommand().ExecuteReader();
        }

        public object ExecuteScalar()
        {
            return GetCommand().ExecuteScalar();
        }

        public int Execute()
        {
            return GetCommand().ExecuteNonQuery();
        }

        protected virtual string Build(QueryCommand cmd)
        {
            return "SELECT * FROM " + SqlText.Quote(TableName) + BuildWhere(cmd);
        }

        protected string BuildWhere(QueryCommand cmd)
        {
            if (Constraints.Count == 0)
                return "";
            var sql = " WHERE ";
            for (int i = 0; i < Constraints.Count; i++)
            {
                if (i > 0)
                    sql += Constraints[i].Condition == ConstraintType.Or ? " OR " : " AND ";
                sql += Constraints[i].ToSql(cmd);
            }
            return sql;
        }
    }

    public enum AggregateFunction
    {
        Count,
        Sum,
        Avg,
        Min,
        Max,
        Var,
        StDev
    }

    public class Aggregate
    {
        public Aggregate(string columnName, AggregateFunction aggregateType)
        {
            ColumnName = columnName;
            AggregateType = aggregateType;
        }

        public string ColumnName { get; private set; }
        public AggregateFunction AggregateType { get; private set; }

        internal string ToSql()
        {
            string fn;
            switch (AggregateType)
            {
                case AggregateFunction.Var: fn = "VAR_SAMP"; break;
                case AggregateFunction.StDev: fn = "STDDEV_SAMP"; break;
                default: fn = AggregateType.ToString().ToUpperInvariant(); break;
            }
            return fn + "(" + SqlText.Quote(ColumnName) + ")";
        }
    }

    public class Select : SqlQuery
    {
        readonly string[] _columns;
        readonly Aggregate[] _aggregates;

        public Select(IDataProvider provider) : base(provider)
        {
        }

        public Select(IDataProvider provider, params string[] columns) : base(provider)
        {
            _columns = columns;
        }

        public Select(IDataProvider provider, params Aggregate[] aggregates) : base(provider)
        {
            _aggregates = aggregates;
        }

        protected override string Build(QueryCommand cmd)
        {
            string list;
            if (_aggregates != null && _aggregates.Length > 0)
                list = string.Join(", ", _aggregates.Select(a => a.ToSql()));
            else if (_columns != null && _columns.Length > 0)
                list = string.Join(", ", _columns.Select(SqlText.Quote));
            else
                list = "*";
            return "SELECT " + list + " FROM " + SqlText.Quote(TableName) + BuildWhere(cmd);
        }
    }

    public class UpdateQuery : SqlQuery
    {
        readonly List<KeyValuePair<string, object>> _settings = new List<KeyValuePair<string, object>>();

        public UpdateQuery(IDataProvider provider) : base(provider)
        {
        }

        internal bool HasSettings
        {
            get { return _settings.Count > 0; }
        }

        public UpdateQuery Set(string columnName, object value)
        {
            _settings.Add(new KeyValuePair<string, object>(columnName, value));
            return this;
        }

        protected override string Build(QueryCommand cmd)
        {
            if (_settings.Count == 0)
                throw new InvalidOperationException("An update needs at least one column to set");
            var sets = _settings.Select(s => SqlText.Quote(s.Key) + " = " + cmd.AddParameter(s.Value)).ToList();
            return "UPDATE " + SqlText.Quote(TableName) + " SET " + string.Join(", ", sets) + BuildWhere(cmd);
        }
    }

    public class Update<T> : UpdateQuery where T : new()
    {
        public Update(IDataProvider provider) : base(provider)
        {
            From<T>();
        }
    }

    public class DeleteQuery : SqlQuery
    {
        public DeleteQuery(IDataProvider provider) : base(provider)
        {
        }

        protected override string Build(QueryCommand cmd)
        {
            return "DELETE FROM " + SqlText.Quote(TableName) + BuildWhere(cmd);
        }
    }

    public class Delete<T> : DeleteQuery where T : new()
    {
        public Delete(IDataProvider provider) : base(provider)
        {
            From<T>();
        }
    }

    public class InsertQuery : ISqlQuery
    {
        readonly List<KeyValuePair<string, object>> _values = new List<KeyValuePair<string, object>>();

        public InsertQuery(IDataProvider provider)
        {
            Provider = provider;
        }

        public IDataProvider Provider { get; private set; }
        public string TableName { get; private set; }

        public InsertQuery Into(ITable table)
        {
            TableName = table.Name;
            return this;
        }

        public InsertQuery Value(string columnName, object value)
        {
            _values.Add(new KeyValuePair<string, object>(columnName, value));
            return this;
        }

        public QueryCommand GetCommand()
        {
            var cmd = new QueryCommand(null, Provider);
            cmd.CommandSql = "INSERT INTO " + SqlText.Quote(TableName)
                             + " (" + string.Join(", ", _values.Select(v => SqlText.Quote(v.Key))) + ")"
                             + " VALUES (" + string.Join(", ", _values.Select(v => cmd.AddParameter(v.Value))) + ")";
            return cmd;
        }

        public int Execute()
        {
            return GetCommand().ExecuteNonQuery();
        }
    }

    public class Insert : InsertQuery
    {
        public Insert(IDataProvider provider) : base(provider)
        {
        }
    }
}
