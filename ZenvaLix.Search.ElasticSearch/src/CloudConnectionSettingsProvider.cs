/*
 * Supplies NEST connection settings for a cloud-hosted Elasticsearch deployment, using a cloud id
 * and basic authentication credentials. The settings are built on first access and cached. When
 * Debug is on, each request's method, URI and body are written to the console.
 */
using System;
using System.Text;
using Elasticsearch.Net;
using Nest;
using ZenvaLix.Extensions;
using ZenvaLix.Search.ElasticSearch.Serialization;

namespace ZenvaLix.Search.ElasticSearch
{
    public class CloudConnectionSettingsProvider : IConnectionSettingsProvider
    {
        public bool Debug { get; set; }

        public string CloudId { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        protected ConnectionSettings Settings;

        /// <summary>
        /// Settings are created once, the first time they are read. Changing CloudId, Username,
        /// Password or Debug after that has no effect on the cached instance.
        /// </summary>
        public virtual ConnectionSettings ConnectionSettings
        {
            get { return Settings ?? (Settings = CreateSettings()); }
        }

        protected virtual ConnectionSettings CreateSettings()
        {
            return new ConnectionSettings(
                new CloudConnectionPool(
                    cloudId: CloudId,
                    credentials: new BasicAuthenticationCredentials(username: Username, password: Password)
                )
            ).Tap(cs =>
            {
                if (Debug)
                {
                    // DisableDirectStreaming keeps the request bytes in memory, which makes
                    // RequestBodyInBytes available for logging. Requests without a body are not
                    // logged.
                    cs.DisableDirectStreaming().OnRequestCompleted(apiCallDetails =>
                    {
                        if (apiCallDetails.RequestBodyInBytes != null)
                        {
                            Console.WriteLine($"{apiCallDetails.HttpMethod} {apiCallDetails.Uri} " +
                                              Encoding.UTF8.GetString(apiCallDetails.RequestBodyInBytes));
                        }
                    });
                }
            });
        }
    }
}
