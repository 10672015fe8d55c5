namespace ZenvaLix.Exceptions
{
    /// <summary>
    /// Exception thrown when no entity matches what was asked for.
    /// </summary>
    public class NoAssociatedEntityFoundException : NotFoundException
    {
        public NoAssociatedEntityFoundException() : base("No associated entity was found.")
        {
        }
    }
}
