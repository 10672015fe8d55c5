namespace ZenvaLix.Search.Indexers
{
    /// <summary>
    /// Outcome of writing one item to one index.
    /// </summary>
    public enum StatusCode
    {
        OK,
        Error
    }
}
