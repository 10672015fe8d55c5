namespace ZenvaLix.Search.Models
{
    /// <summary>
    /// Which copy of an index is read or written, when two copies are kept side by side.
    /// </summary>
    public enum Side
    {
        A,
        B,
        Top
    }
}
