using System;
using System.Globalization;
using Lucene.Net.Store;
using ZenvaLix.Search.Lucene.Toggle;

namespace ZenvaLix.Search.Lucene.Indexes
{
    /// <summary>
    /// IndexInfo
    /// </summary>
    public interface ILuceneIndexLocation
    {
        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        Uri Location { get; }

        /// <summary>
        /// Gets the suggestions directory used for auto complete.
        /// </summary>
        /// <value>
        /// The suggestions directory.
        /// </value>
        Directory SuggestionsDirectory { get; }

        /// <summary>
        /// Gets the index directory.
        /// </summary>
        /// <value>
        /// The index directory.
        /// </value>
        Directory IndexDirectory { get; }

        /// <summary>
        /// Gets the taxo directory, used for taxonomical queries.
        /// </summary>
        /// <value>
        /// The taxo directory.
        /// </value>
        Directory TaxoDirectory { get; }

        /// <summary>
        /// Gets the culture info.
        /// </summary>
        /// <value>
        /// The culture info.
        /// </value>
        CultureInfo CultureInfo { get; }
    }
}
