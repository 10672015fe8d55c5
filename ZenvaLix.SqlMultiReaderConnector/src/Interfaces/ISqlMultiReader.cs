/*
 * Reads result sets one at a time, with each call moving to the next.
 */
using System.Collections.Generic;

namespace ZenvaLix.SqlMultiReaderConnector.Interfaces
{
    public interface ISqlMultiReader
    {
        IEnumerable<T> ReadNext<T>();
    }
}
