/*
 * Holds the outcome of one indexing operation: the index and location it targeted, an optional id,
 * a status code and an optional error message, all set once at construction and read-only
 * afterwards.
 */
using System;
using ZenvaLix.Search.NonGeneric;

namespace ZenvaLix.Search.Indexers
{
    public class IndexResult
    {
        /// <summary>
        /// Index and location are required; id and error may be null.
        /// </summary>
        public IndexResult(IIndex index, IndexLocation location, string id, StatusCode statusCode, string errorMessage)
        {
            Index = index ?? throw new ArgumentNullException("index");
            Location = location ?? throw new ArgumentNullException("location");
            Id = id;
            StatusCode = statusCode;
            ErrorMessage = errorMessage;
        }

        public IIndex Index { get; }

        public IndexLocation Location { get; }

        public string Id { get; }

        /// <summary>
        /// AssertAllOK throws when any result's status is Error.
        /// </summary>
        public StatusCode StatusCode { get; }

        public string ErrorMessage { get; }
    }
}
