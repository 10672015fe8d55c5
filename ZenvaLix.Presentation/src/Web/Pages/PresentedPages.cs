/*
 * Provides base pages for admin views. ProtectedPage resolves its services in field initializers,
 * and its constructor then checks authentication and sets the backend culture, so both happen when
 * the page object is created, before any lifecycle event. It presents the page as an IView and
 * registers client script for tree refreshes, feedback bubbles and redirects. EnsuredPresentedPage
 * resolves a presenter in its constructor, then injects, wires and hydrates it.
 * EnsuredPresentedSaveablePage adds save events on top.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Pages
{
	public abstract class EnsuredPresentedPage<TPresenter, TView> : ProtectedPage 
		where TPresenter : IPresenter<TView> 
		where TView : IView
	{
		/// <summary>
		/// Read from the base constructor, when derived field initializers have run but derived
		/// constructor bodies have not, so an override must not rely on anything those bodies set.
		/// </summary>
		protected abstract TView ViewToInject { get; }

		private TPresenter _presenter;

		public EnsuredPresentedPage()
		{
			_presenter = ObjectFactory.Instance.Resolve<TPresenter>();
			
			// The view is injected first so WireEvents can subscribe to its events, and hydration
			// comes last, once the handlers exist.
			_presenter.InjectView(ViewToInject);
			_presenter.WireEvents();
			_presenter.HydrateView();
		}
	}

	public abstract class EnsuredPresentedSaveablePage<TPresenter, TView, TEntity> : EnsuredPresentedPage<TPresenter, TView>
		where TPresenter : IPresenter<TView>
		where TView : IView
	{
		public event EventHandler<EntityCommandEventArgs<TEntity>> Saving;
		public event EventHandler<EntityCommandEventArgs<TEntity>> Save;
		public event EventHandler<EntityCommandEventArgs<TEntity>> Saved;

		/// <summary>
		/// Each On method raises its event only when a handler is attached; subclasses decide when
		/// to call them.
		/// </summary>
		protected virtual void OnSaving(EntityCommandEventArgs<TEntity> args)
		{
			if (Saving != null) Saving(this, args);
		}

		protected virtual void OnSave(EntityCommandEventArgs<TEntity> args)
		{
			if (Save != null) Save(this, args);
		}

		protected virtual void OnSaved(EntityCommandEventArgs<TEntity> args)
		{
			if (Saved != null) Saved(this, args);
		}
	}

	public abstract class ProtectedPage : System.Web.UI.Page,
		IView, IRefreshableView<INamedEntity>
	{
        /// <summary>
        /// Field initializers run before the constructor body, so these services are ready when
        /// EnsureAuthentification and EnsureBackendCulture run.
        /// </summary>
        protected readonly IAuthenticationService _authenticationService = ObjectFactory.Instance.Resolve<IAuthenticationService>();
        protected readonly IBackendLocalizationService BackendLocalizationService = ObjectFactory.Instance.Resolve<IBackendLocalizationService>();
        protected readonly IUserService _userService = ObjectFactory.Instance.Resolve<IUserService>();
		protected readonly IJavaScriptFactory _javaScriptFactory = ObjectFactory.Instance.Resolve<IJavaScriptFactory>();


		protected ProtectedPage()
		{
			EnsureAuthentification();
			EnsureBackendCulture();
		}

		protected ITextSanitizer TextSanitizer { get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); } }
		protected IHtmlSanitizer HtmlSanitizer { get { return ObjectFactory.Instance.Resolve<IHtmlSanitizer>(); } }
		protected IJavaScriptFactory JavaScriptFactory { get { return _javaScriptFactory; } }

		protected void EnsureBackendCulture()
		{
		    BackendLocalizationService.EnsureBackendCulture();
		}

		protected void EnsureAuthentification()
		{
			if (!_authenticationService.IsAuthenticated())
			{
				_authenticationService.PromptForLogin();
			}
		}

		protected override void OnPreInit(EventArgs e)
		{
			base.OnPreInit(e);
		}

		public User User
		{
			get  { return _userService.GetCurrentUser(); }
		}

		/// <summary>
		/// Shares the script key "refresh" with RedirectToEditMode. ASP.NET ignores a second block
		/// registered with the same type and key, so only the first of them in a request is
		/// emitted.
		/// </summary>
		public void RefreshTree()
		{
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(new string[]{
				JavaScriptFactory.ChildNodeAddedFunction()
			}));
		}

	    protected void ShowFeedback(string headerResourceName, string bodyResourceTemplate, string entityMessage)
	    {
            ShowFeedback(true, headerResourceName, bodyResourceTemplate, entityMessage);
	    }
        
        /// <summary>
        /// Both resource names are looked up in the page's local resources, and an empty body
        /// template leaves the bubble without body text. Example: template "Saved {0}" with
        /// entityMessage ["Red shirt"] gives "Saved Red shirt".
        /// </summary>
        protected void ShowFeedback(bool ok, string headerResourceName, string bodyResourceTemplate = null, params string[] entityMessage)
        {
            string js = JavaScriptFactory.ShowSpeechBubbleFunction(
                                ok,
                                GetLocalResourceObject(headerResourceName).ToString(), 
                                string.IsNullOrEmpty(bodyResourceTemplate) ? string.Empty : string.Format(GetLocalResourceObject(bodyResourceTemplate).ToString(), entityMessage));

            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "feedback", JavaScriptFactory.CreateJavascript(new []
                                                                                                                    {
                                                                                                                        js, 
                                                                                                                    }));
        }

		private void RefreshTreeNode(string newNodeText)
		{
			var js = JavaScriptFactory.CreateJavascript(new string[]{
				JavaScriptFactory.RefreshTree()
			});

			this.Page.ClientScript.RegisterClientScriptBlock(GetType(), "refreshTree", js);
		}

		/// <summary>
		/// When the query string has neither id nor ucid, the page was opened for a new entity, so
		/// it is reloaded in edit mode instead of only refreshing the tree.
		/// </summary>
		public void Refresh(INamedEntity entity)
		{
			if (QueryString.Common.IsNew)
			{
				RedirectToEditMode(entity);
				return;
			}
			RefreshTreeNode(entity.Name);
		}

		protected void RedirectToEditMode(IEntity entity)
		{
			// Example: local path "/zenvaLix/Catalog/Product.aspx" and entity id 42 load
			// "/zenvaLix/Catalog/Product.aspx?id=42" into the content frame; any other query
			// values are dropped.
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(new string[]{
				JavaScriptFactory.ContentFrameFunction(string.Concat(Request.Url.LocalPath , "?id=",entity.Id)),
                JavaScriptFactory.RefreshTree()
			}));
		}

		/// <summary>
		/// This method needs to be overloaded to allow Admin pages
		/// in Area based applications to load controls that
		/// reside outside of the website
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public System.Web.UI.Control LoadControl(string path)
		{
			// A path starting with "/apps" in any letter case gets the path service's path as a
			// prefix, and other paths go straight to the base method. This method is not an
			// override, so calls through a plain Page reference bypass it.
			if (path.ToLower().StartsWith("/apps"))
			{
                var pathService = ObjectFactory.Instance.Resolve<IPathService>("zenvaLixPathService");
				return base.LoadControl(string.Format("{0}{1}", pathService.GetPath(), path));
			}
			else
			{
				return base.LoadControl(path); ;
			}
		}

	    #region IView interface

	    event EventHandler IView.Load
	    {
	        // The explicit IView events forward to the page's own Load and Unload, so presenters
	        // hook the real page lifecycle.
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

	    bool IView.IsValid
	    {
	        // Reads Page.IsValid, which throws if validation has not yet run in the request.
	        get { return IsValid; }
	    }

	    #endregion
	}
}
