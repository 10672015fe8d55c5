namespace ZenvaLix.Search.ElasticSearch
{
    /// <summary>
    /// Gives the settings the Elasticsearch client is built with (see SingleNodeConnectionSettingsProvider).
    /// </summary>
    public interface IConnectionSettingsProvider
    {
        ConnectionSettings ConnectionSettings { get; }
    }
}
