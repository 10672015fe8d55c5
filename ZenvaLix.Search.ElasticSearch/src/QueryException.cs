using System;
using Elasticsearch.Net;

namespace ZenvaLix.Search.ElasticSearch
{
    /// <summary>
    /// Carries the Elasticsearch response of a failed query so callers can inspect its details.
    /// </summary>
    public class QueryException : Exception
    {
        public IElasticsearchResponse Response { get; }

        public QueryException(IElasticsearchResponse response)
        {
            Response = response;
        }
    }
}
