namespace ZenvaLix.Api.Web.DataTransferObjects
{
    /// <summary>
    /// Options shown for a node in a dialog.
    /// </summary>
    public interface IOptionItem
    {
        /// <summary>
        /// DisplayName to show for node in dialog.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// OptionType to indicate what the node is used for.
        /// </summary>
        OptionType OptionType { get; }

        /// <summary>
        /// Css class used by node in dialog.
        /// </summary>
        string CssClass { get; }

        /// <summary>
        /// Icon to be used with node in dialog.
        /// </summary>
        string Icon { get; }

        /// <summary>
        /// ActionUrl is the url for the howto page and will only show the node if this property is set.
        /// </summary>
        string ActionUrl { get; }
    }

    public enum OptionType
    {
        New,
        Refresh,
        Delete,
        /// <summary>
        /// Spelling is kept as it stands, since the member name may be serialized or referenced
        /// elsewhere.
        /// </summary>
        Seperator,
        Sort
    }

}
