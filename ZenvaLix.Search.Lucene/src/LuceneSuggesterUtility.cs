/*
 * Creates Lucene suggesters that use the analyzer for the index location's culture and the Version
 * from CultureInfoExtensions, and clears a leftover write lock on the suggestions directory.
 */
using System;
using Lucene.Net.Search.Suggest.Analyzing;
using Lucene.Net.Store;
using ZenvaLix.Search.Lucene.Extensions;
using ZenvaLix.Search.Lucene.Indexes;

namespace ZenvaLix.Search.Lucene
{
    public class LuceneSuggesterUtility
    {
        private const string DEFAULT_WRITE_LOCK = "write.lock";

        private readonly ILuceneIndexLocation _indexLocation;

        public LuceneSuggesterUtility(ILuceneIndexLocation indexLocation)
        {
            _indexLocation = indexLocation;
        }

        /// <summary>
        /// Uses the caller's directory instead of the location's SuggestionsDirectory; ClearLock
        /// does not touch this directory.
        /// </summary>
        public AnalyzingInfixSuggester GetAnalyzingInfixSuggester(Directory directory)
        {
            return new AnalyzingInfixSuggester(
                CultureInfoExtensions.Version,
                directory,
                CultureInfoExtensions.GetAnalyzer(_indexLocation.CultureInfo));
        }

        public AnalyzingInfixSuggester GetAnalyzingInfixSuggester()
        {
            return new AnalyzingInfixSuggester(
                CultureInfoExtensions.Version,
                _indexLocation.SuggestionsDirectory,
                CultureInfoExtensions.GetAnalyzer(_indexLocation.CultureInfo));
        }

        public FuzzySuggester GetFuzzySuggester()
        {
            return new FuzzySuggester(
                CultureInfoExtensions.GetAnalyzer(_indexLocation.CultureInfo));
        }

        /// <summary>
        /// Deletes write.lock on the suggestions directory; this should run only when no writer is
        /// open there, since the lock is what keeps a second writer out.
        /// </summary>
        public void ClearLock()
        {
            _indexLocation.SuggestionsDirectory.LockFactory.ClearLock(DEFAULT_WRITE_LOCK);
        }
    }
}
