/*
 * Refresh that takes any INamedEntity; this interface does not extend IView.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views
{
    public interface IRefreshableView
    {
        void Refresh(INamedEntity entity);
    }
}
