/*
 * Base for Web Forms pages that work through a presenter. During Init, the page resolves its
 * presenter from the object factory, hands it a view and lets it wire events. The page also serves
 * as an IView by forwarding its own events and state through explicit members.
 */
using System.Web;
using System.Web.UI;
using umbraco.BusinessLogic;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Umbraco.UI;

namespace ZenvaLix.Presentation.Web
{
    public abstract class PresentedPage<TPresenter, TView> : Page, IView
        where TPresenter : IPresenter<TView>
        where TView : IView
    {
        private TPresenter _presenter;

        protected abstract TView ViewToInject { get; }

        protected override void OnInit(System.EventArgs e)
        {
            _presenter = ObjectFactory.Instance.Resolve<TPresenter>();
            _presenter.InjectView(ViewToInject);
            // Wiring happens before base.OnInit, so handlers that the presenter attaches to
            // IView.Load are in place before the page's Load fires.
            _presenter.WireEvents();

            base.OnInit(e);
        }

        #region IView Members
        event System.EventHandler IView.Load
        {
            add { Load += value; }
            remove { Load -= value; }
        }

        event System.EventHandler IView.Unload
        {
            add { Unload += value; }
            remove { Unload -= value; }
        }

        bool IView.IsPostBack
        {
            get { return IsPostBack; }
        }

        bool IView.IsValid
        {
            get { return IsValid; }
        }

        ZenvaLix.EntitiesV2.User IView.User
        {
            // Resolved anew on each access, not cached.
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ZenvaLix.Security.IUserService>().GetCurrentUser(); }
        }

        Control IView.LoadControl(string virtualPath)
        {
            return LoadControl(virtualPath);
        }

        #endregion
    }
}
