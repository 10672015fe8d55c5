/*
 * Typed Refresh, with T limited to INamedEntity types.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views
{
    public interface IRefreshableView<T> where T:INamedEntity
    {
        void Refresh(T entity);
    }
}
