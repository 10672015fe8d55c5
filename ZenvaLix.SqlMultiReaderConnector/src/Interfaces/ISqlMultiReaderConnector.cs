/*
 * Factory abstraction that opens connections able to run multi-result-set queries.
 */
using Dapper;

namespace ZenvaLix.SqlMultiReaderConnector.Interfaces
{
    public interface ISqlMultiReaderConnector
    {
        ISqlMultireaderConnection Open();
    }
}
