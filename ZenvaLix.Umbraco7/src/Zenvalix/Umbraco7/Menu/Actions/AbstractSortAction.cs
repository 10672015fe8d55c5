namespace ZenvaLix.Umbraco7.Menu.Actions
{
    /// <summary>
    /// The default supertype for sort actions.
    /// </summary>
    public abstract class AbstractSortAction : AbstractAction
    {
        public string Icon
        {
            get
            {
                // Shared icon name for every sort action derived from this type.
                return "navigation-vertical";
            }
        }
    }
}
