namespace ZenvaLix.Search.Queries
{
    /// <summary>
    /// How a clause takes part in a composite query.
    /// </summary>
    public enum Occur
    {
        Must,
        MustNot,
        Should
    }
}
