using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls
{
    public abstract class PresentedUserControl<TPresenter, TView> : CreateEntityUserControl, IView
        where TPresenter : IPresenter<TView>
        where TView : IView

    {
        // We depend on a usercontext service in every view
        protected IUserService _userService = ObjectFactory.Instance.Resolve<IUserService>();

        private TPresenter _presenter;
        
        /// <summary>
        /// The OnInit method will resolve a presenter and bind it to the actual view implementation
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e )
        {
            // The presenter is resolved, given the view, and wires its events before base.OnInit.
            // Its handlers on view events such as Load are therefore attached before the lifecycle
            // raises them.
            _presenter = ObjectFactory.Instance.Resolve<TPresenter>();
            _presenter.InjectView(ViewToInject);
	        _presenter.WireEvents();

            base.OnInit(e);
        }

        /// <summary>
        /// This property must be implementted by the view in cases where you inherit from 
        /// viewbase class instead of the generic version that carry handy generic presenter 
        /// and view types
        /// </summary>
        protected abstract TView ViewToInject { get; }

        /// <summary>
        /// Allows you to query whether the view is valid. <br/>
        /// You can invoke Validate on this view in order to execute the validators and check their values.
        /// </summary>
        public bool IsValid
        {
            // Reflects every validator on the page, not only this control's. Page.IsValid throws
            // if validation has not run yet.
            get { return Page.IsValid; }
        }

        /// <summary>
        /// Returns the current user from the user-service.
        /// </summary>
        public User User
        {
            // Each access asks the user service again.
            get { return _userService.GetCurrentUser(); }
        }
        
        #region User Control Interface Implementation

        #region IView Members

        /// <summary>
        /// Forwards to the control's own Load and Unload, so presenter subscriptions fire with the
        /// page lifecycle.
        /// </summary>
        event EventHandler IView.Load
        {
            add { Load += value; }
            remove { Load -= value; }
        }

        event EventHandler IView.Unload
        {
            add { Unload += value; }
            remove { Unload -= value; }
        }

        bool IView.IsPostBack
        {
            get { return IsPostBack; }
        }

        Control IView.LoadControl(string path)
        {
            return LoadControl(path);
        }

        #endregion

        #endregion
    }
}
