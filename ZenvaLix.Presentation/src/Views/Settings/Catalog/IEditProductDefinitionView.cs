/*
 * Contract for the definition-editing view. It supplies id, name and IsNew, holds the definition
 * being edited and can be refreshed after a save.
 */
using ZenvaLix.Entities;

namespace ZenvaLix.Presentation.Views.Settings.Catalog
{
    public interface IEditProductDefinitionView: ISaveableView<ProductDefinition>, IView, IRefreshableView
    {
        ProductDefinition ProductDefinition { get; set; }
        int ProductDefinitionId { get; }
        string Name { get; }
        bool IsNew { get; }
    }
}
