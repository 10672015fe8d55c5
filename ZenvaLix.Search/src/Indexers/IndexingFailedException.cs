/*
 * Exception whose Message is rebuilt from the stored results on each read by summarizing them, so
 * a lazy sequence is enumerated again.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Search.Extensions;

namespace ZenvaLix.Search.Indexers
{
    public class IndexingFailedException : Exception
    {
        private readonly IEnumerable<IndexResult> _results;

        public IndexingFailedException(IEnumerable<IndexResult> results)
        {
            _results = results;
        }

        public override string Message => _results.Summarize();
    }
}
