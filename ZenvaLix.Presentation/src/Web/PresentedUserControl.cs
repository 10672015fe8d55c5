/*
 * Base user control that gets its presenter from ObjectFactory during OnInit, hands itself to that
 * presenter as the view and lets the presenter subscribe to its events. The explicit IView members
 * forward to the control's own Load and Unload events, IsPostBack and LoadControl, so the
 * presenter works only through the view interface.
 */
using System;
using System.Web.UI;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.Views;

namespace ZenvaLix.Presentation.Web
{
    /// <summary>
    /// Is a user control that communicates with one or many object data sources.
    /// </summary>
    /// <typeparam name="TPresenter">The type of the presenter.</typeparam>
    /// <typeparam name="TView">The type of the view.</typeparam>
    [CLSCompliant(false)]
    public abstract class PresentedUserControl<TPresenter, TView> : UserControl, IView where TPresenter : IPresenter<TView> where TView : IView
    {
        private TPresenter _presenter;

        protected override void OnInit(EventArgs e)
        {
            // Resolving, injecting and wiring happen before base.OnInit, so the presenter's
            // handlers are attached before the control's Init event and the later Load event fire.
            _presenter = ObjectFactory.Instance.Resolve<TPresenter>();
            _presenter.InjectView(ViewToInject);
            _presenter.WireEvents();
            base.OnInit(e);
        }

        protected abstract TView ViewToInject { get; }

        public bool IsValid
        {
            get { return Page.IsValid; }
        }

        public umbraco.BusinessLogic.User UmbracoUser
        {
            get { return umbraco.BasePages.UmbracoEnsuredPage.CurrentUser; }
        }

        /// <summary>
        /// The presenter's Load handlers are attached to the control's own Load event, so they run
        /// during this control's load phase.
        /// </summary>
        event System.EventHandler IView.Load
        {
            add
            {
                base.Load += value;
            }
            remove
            {
                base.Load -= value;
            }
        }

        event System.EventHandler IView.Unload
        {
            add
            {
                base.Unload += value;
            }
            remove
            {
                base.Unload -= value;
            }
        }

        bool IView.IsPostBack
        {
            get { return IsPostBack; }
        }

        ZenvaLix.EntitiesV2.User IView.User
        {
            // The user service is resolved again on each read, so the current user is not cached
            // on the control.
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ZenvaLix.Security.IUserService>().GetCurrentUser(); }
        }

        System.Web.UI.Control IView.LoadControl(string virtualPath)
        {
            return base.LoadControl(virtualPath);
        }
    }
}
