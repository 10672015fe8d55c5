namespace ZenvaLix.Extensions
{
    /// <summary>
    /// Null tests written as calls so they read inside a chain; a null receiver is allowed.
    /// </summary>
    public static class NullExtensions
    {
        public static bool IsNull(this object item)
        {
            return item == null;
        }

        public static bool IsNotNull(this object item)
        {
            return item != null;
        }
    }
}
