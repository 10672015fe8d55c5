namespace ZenvaLix.Search.Lucene.Toggle
{
    /// <summary>
    /// Configuration side - used in dual configuration scenarios such as index toggling and dead switch failover. 
    /// </summary>
    public enum Side
    {
        /// <summary>
        /// Side A.
        /// </summary>
        A = 0,

        /// <summary>
        /// Side B.
        /// </summary>
        B = 1
    }
}
