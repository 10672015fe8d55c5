// Stand-in for SubSonic 3's IQuerySurface: the database context (the generated ...DB class) that the
// repositories query through.
using SubSonic.DataProviders;
using SubSonic.Linq.Structure;
using SubSonic.Schema;

namespace SubSonic.Query
{
    public interface IQuerySurface
    {
        IDataProvider Provider { get; }
        ITable FindTable(string tableName);
        Query<T> GetQuery<T>();
    }
}
