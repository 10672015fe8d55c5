using System;
using Elasticsearch.Net;
using Nest;
using ZenvaLix.Extensions;
using ZenvaLix.Search.ElasticSearch.Serialization;

namespace ZenvaLix.Search.ElasticSearch
{
    /// <summary>
    /// Settings for a cluster reached through a single node at Uri.
    /// </summary>
    public class SingleNodeConnectionSettingsProvider : IConnectionSettingsProvider
    {
        /// <summary>
        /// The 'default' settings configuration. Accessing this settings provider's <see cref="ConnectionSettings"/>
        /// is the same as initializing and manipulating this object.
        /// </summary>
        protected ConnectionSettings Settings;

        /// <summary>
        /// The URI of the ElasticSearch server(s).
        /// </summary>
        public Uri Uri { get; set; }

        /// <summary>
        /// Whether to enable debugging of all ElasticSearch commands, printed to Console.WriteLine.
        /// </summary>
        public bool Debug { get; set; }
        
        /// <summary>
        /// Returns, and if not done yet, creates, <see cref="ConnectionSettings"/> with the given parameters.
        /// </summary>
        public virtual ConnectionSettings ConnectionSettings => Settings ?? (Settings = CreateSettings());

        /// <summary>
        /// Creates a new instance of <see cref="ConnectionSettings"/> and apllying similar defaults to <see cref="Uri"/> and <see cref="Debug"/>.
        /// </summary>
        protected virtual ConnectionSettings CreateSettings()
        {
            // Settings are built on the first read and then cached, so changing Uri or Debug
            // afterwards has no effect. Documents go through SerializerWithUserDefinedFields,
            // which wraps the built-in serializer.
            return new ConnectionSettings(new SingleNodeConnectionPool( Uri )).Tap( cs =>
            {
                // Direct streaming is turned off only when Debug is set, since request bodies are
                // only buffered for printing then.
                if (Debug)
                    cs.DisableDirectStreaming().OnRequestCompleted(apiCallDetails =>
                    {
                        if (apiCallDetails.RequestBodyInBytes != null)
                        {
                            Console.WriteLine($"{apiCallDetails.HttpMethod} {apiCallDetails.Uri} " +
                                              System.Text.Encoding.UTF8.GetString(apiCallDetails.RequestBodyInBytes));
                        }
                    });
            });
        }
    }
}
