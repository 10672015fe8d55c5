/*
 * Adapts a Dapper grid reader so callers pull successive result sets as typed objects.
 */
using System.Collections.Generic;
using Dapper;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;

namespace ZenvaLix.SqlMultiReaderConnector.Implementations.Dapper
{
    internal class SqlMultiReader : ISqlMultiReader
    {
        private readonly SqlMapper.GridReader _gridReader;
        public SqlMultiReader(SqlMapper.GridReader gridReader)
        {
            _gridReader = gridReader;
        }
        
        public IEnumerable<T> ReadNext<T>()
        {
            // Buffered: the whole set is loaded into memory before returning, which frees the
            // reader for the next set.
            return _gridReader.Read<T>(buffered: true);
        }
    }
}
