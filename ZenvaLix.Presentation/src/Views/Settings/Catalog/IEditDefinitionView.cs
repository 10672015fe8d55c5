/*
 * Contract for the definition edit view: the edited definition, its id, its name, and whether it
 * is new.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Catalog
{
    public interface IEditDefinitionView : ISaveableView<ZenvaLix.EntitiesV2.Definition>, IView, IRefreshableView<ZenvaLix.EntitiesV2.Definition>
    {
        Definition Definition { get; set; }
        int DefinitionId { get; }
        string Name { get; }
        bool IsNew { get; }
    }
}
