using ZenvaLix.Presentation.Views;

namespace ZenvaLix.Presentation.Presenters
{
	/// <summary>
	/// Base of the presenters: holds the view injected by the page or control, which then asks the
	/// presenter to wire its events and, where the presenter needs it, to fill the view.
	/// </summary>
	public abstract class Presenter<TView> : IPresenter<TView> where TView : IView
	{
		protected TView View { get; private set; }

		public virtual void InjectView(TView view)
		{
			View = view;
		}

		public virtual void HydrateView()
		{
		}

		public abstract void WireEvents();

		public abstract void UnwireEvents();
	}
}
