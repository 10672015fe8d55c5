/*
 * Exception for an index that cannot be found, optionally wrapping the Lucene
 * IndexNotFoundException behind it.
 */
using System;
using Lucene.Net.Index;

namespace ZenvaLix.Search.Lucene.Indexes
{
    internal class IndexMissingError : Exception
    {
        public IndexMissingError(string message, IndexNotFoundException innerException) : base(message, innerException)
        {
        }

        public IndexMissingError(string message) : base(message)
        {

        }
    }
}
