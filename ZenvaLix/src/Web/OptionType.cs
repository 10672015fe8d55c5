namespace ZenvaLix.Web
{
    /// <summary>
    /// Defines how an item behaves in context
    /// </summary>
    public enum OptionType
    {
        /// <summary>
        /// New item is included in the context
        /// </summary>
        New,
        /// <summary>
        /// Context is removed and replaced by something new
        /// </summary>
        Refresh,
        /// <summary>
        /// Seperator is spelled this way in the code; renaming it would break existing references
        /// by name.
        /// </summary>
        Delete,
        Seperator,
        Sort,
        Export
    }
}
