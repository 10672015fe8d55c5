namespace ZenvaLix.Presentation.Views.Catalog
{
    /// <summary>
    /// View of the inventory editor (EditInventory.ascx); the control reads nothing from it beyond the page's own members.
    /// </summary>
    public interface IEditInventoryView : IView
    {
    }
}
