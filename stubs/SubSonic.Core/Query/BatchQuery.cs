// Stand-in for SubSonic 3's SubSonic.Query.BatchQuery: queued queries sent to the database as one command
// that returns one result set per query.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SubSonic.DataProviders;
using SubSonic.Linq.Structure;

namespace SubSonic.Query
{
    public class BatchQuery
    {
        readonly IDataProvider _provider;
        readonly DbQueryProvider _queryProvider;
        readonly List<QueryCommand> _commands = new List<QueryCommand>();

        public BatchQuery(IDataProvider provider, DbQueryProvider queryProvider)
        {
            _provider = provider;
            _queryProvider = queryProvider;
        }

        public void Queue(ISqlQuery query)
        {
            _commands.Add(query.GetCommand());
        }

        public void Queue<T>(IQueryable<T> query)
        {
            _commands.Add(_queryProvider.GetCommand(query.Expression));
        }

        public IDataReader ExecuteReader()
        {
            var batch = new QueryCommand(string.Join(";\n", _commands.Select(c => c.CommandSql)), _provider);
            foreach (var c in _commands)
                batch.Parameters.AddRange(c.Parameters);
            return batch.ExecuteReader();
        }
    }
}
