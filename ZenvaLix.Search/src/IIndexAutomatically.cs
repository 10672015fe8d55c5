namespace ZenvaLix.Search
{
    /// <summary>
    /// Marks an index that the scratch indexer fills by itself from its fetcher.
    /// </summary>
    public interface IIndexAutomatically
    {
    }
}
