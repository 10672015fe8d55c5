/*
 * Presenter contract: receive a view, fill it, and attach and detach its events.
 */
using ZenvaLix.Presentation.Views;

namespace ZenvaLix.Presentation.Presenters
{
	public interface IPresenter<TView> where TView : IView
	{
		void InjectView(TView view);
		void HydrateView();
        void WireEvents();
        void UnwireEvents();
    }
}
