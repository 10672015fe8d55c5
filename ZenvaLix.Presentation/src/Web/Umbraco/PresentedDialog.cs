/*
 * Base for dialog user controls that use a presenter. Once the page validates, the dialog emits
 * client script that closes the modal window. With a redirect, the script first sends the content
 * frame to RedirectUrl and signals that a tree node was added.
 */
using System;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Umbraco.UI;

namespace ZenvaLix.Presentation.Web.Umbraco
{
    public abstract class PresentedDialog<TPresenter, TView> : PresentedUserControl<TPresenter, TView>
        where TPresenter : IPresenter<TView>
        where TView : IView
    {
        public abstract string RedirectUrl { get; }

        protected override void OnLoad(EventArgs e)
        {
            // Registers the shared ZenvaLix client script before the base load runs.
            JavaScriptFactory.RegisterZenvaLixScript();

            base.OnLoad(e);
        }

        public virtual void CloseDialog()
        {
            CloseDialog(true);
        }

        public virtual void CloseDialog(bool redirect)
        {
            // An invalid page registers no script, so the dialog is not closed.
            if (Page.IsValid)
            {
                BuildCloseAndRefreshTreeScript(redirect);
            }
        }

        private void BuildCloseAndRefreshTreeScript(bool redirect)
        {

            string script = null;

            if (redirect)
            {
                script = JavaScriptFactory.CreateJavascript(JavaScriptFactory.ContentFrameFunction(RedirectUrl),
                            JavaScriptFactory.ChildNodeAddedFunction(),
                            JavaScriptFactory.CloseModalWindowFunction());
            }
            else
            {
                script = JavaScriptFactory.CreateJavascript(JavaScriptFactory.CloseModalWindowFunction());
            }

            // With the fixed "refresh" key, ASP.NET ignores any later registration on the same
            // request, so the first call's script wins.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", script);
        }
    }
}
