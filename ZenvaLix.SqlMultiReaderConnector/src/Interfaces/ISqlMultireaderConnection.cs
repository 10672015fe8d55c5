/*
 * Disposable connection that runs SQL returning several result sets; dispose it to close.
 */
using System;

namespace ZenvaLix.SqlMultiReaderConnector.Interfaces
{
    public interface ISqlMultireaderConnection : IDisposable
    {
        ISqlMultiReader QueryMultiple(string sql, object parameters=null);
    }
}
