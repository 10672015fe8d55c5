using Nest;

namespace ZenvaLix.Search.ElasticSearch
{
    /// <summary>
    /// The provider's client, for the parts that talk to the cluster outside a search (see IndexToggle).
    /// </summary>
    public interface IElasticSearchProvider
    {
        ElasticClient Client { get; }
    }
}
