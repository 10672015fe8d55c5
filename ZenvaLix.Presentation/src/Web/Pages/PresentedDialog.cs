using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Presentation.Web.Pages
{
	/// <summary>
	/// Base for dialog user controls that close the modal window and optionally reload the content
	/// frame afterwards.
	/// </summary>
	public abstract class PresentedDialog<TPresenter, TView> :
		Controls.PresentedUserControl<TPresenter, TView>
		where TPresenter : IPresenter<TView>
		where TView : IView
	{
		protected IJavaScriptFactory _javaScriptFactory = ObjectFactory.Instance.Resolve<IJavaScriptFactory>();

		/// <summary>
		/// This property is meant to be used in CloseDialog as the last thing to do. 
		/// The window will close and the page will redirect to the URL given by this property.
		/// </summary>
		public abstract string RedirectUrl
		{
			get;
		}

		protected IJavaScriptFactory JavaScriptFactory { get { return _javaScriptFactory; } }

        public virtual void CloseDialog()
	    {
            CloseDialog(true);
	    }

		public virtual void CloseDialog(bool redirect)
		{
			// Nothing is emitted while validation fails, so the dialog stays open to show errors.
			if(this.Page.IsValid)
			{
				BuildCloseAndRefreshTreeScript(redirect);
			}
		}

		private void BuildCloseAndRefreshTreeScript(bool redirect)
		{
			string js = null;

            if (redirect)
            {
                // Order matters: redirect the content frame, refresh the tree, then close the
                // modal.
                js = JavaScriptFactory.CreateJavascript(new string[]{
                    JavaScriptFactory.ContentFrameFunction(RedirectUrl),
                    JavaScriptFactory.ChildNodeAddedFunction(),
				    JavaScriptFactory.CloseModalWindowFunction()
			    });
            }
            else
            {
                js = JavaScriptFactory.CreateJavascript(new string[]{
				    JavaScriptFactory.CloseModalWindowFunction()
			    });
            }

			// Uses the key "refresh"; a second block with the same type and key in one request is
			// ignored.
			this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "refresh", js);
		}
	}
}
