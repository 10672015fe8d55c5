namespace ZenvaLix.Search.Lucene
{
    /// <summary>
    /// Setting interface for lucene specific properties.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Gets the base path.
        /// </summary>
        string BasePath { get; }
    }
}
