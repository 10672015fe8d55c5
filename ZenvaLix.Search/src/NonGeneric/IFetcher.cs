namespace ZenvaLix.Search.NonGeneric
{
    /// <summary>
    /// A fetcher seen without its model type (see IFetcher&lt;T&gt;).
    /// </summary>
    public interface IFetcher
    {
    }
}
