/*
 * Configures NEST connection settings for a given connection pool so that document bodies are
 * serialized through SerializerWithUserDefinedFields, which wraps the client's built-in
 * serializer.
 */
using System;
using Elasticsearch.Net;
using Nest;
using ZenvaLix.Search.ElasticSearch.Serialization;

namespace ZenvaLix.Search.ElasticSearch
{
    public class ConnectionSettings : Nest.ConnectionSettings
    {
        public bool Debug { get; set; }

        /// <summary>
        /// The serializer factory receives the built-in serializer and the settings, and passes
        /// only the built-in serializer to the wrapper.
        /// </summary>
        public ConnectionSettings(IConnectionPool connectionPool)
            : base(connectionPool, (builtIn, _) => new SerializerWithUserDefinedFields(builtIn))
        {
            if (Debug)
            {
                DisableDirectStreaming();
                OnRequestCompleted(apiCallDetails =>
                {
                    if (apiCallDetails.RequestBodyInBytes != null)
                    {
                        Console.WriteLine($"{apiCallDetails.HttpMethod} {apiCallDetails.Uri} " + System.Text.Encoding.UTF8.GetString(apiCallDetails.RequestBodyInBytes));
                    }
                });
            }
        }
    }
}
