/*
 * Base for Umbraco back-office pages that keeps Umbraco's authentication while implementing IView
 * for presenters. It registers the shared ZenvaLix script on init and on load, and offers helpers
 * that emit client script to refresh the content tree or show a speech bubble. All three helpers
 * register under the same type and the key "refresh", so once one has run in a request the later
 * ones emit nothing. The explicit IView members forward to the page's own events and state.
 */
using System;
using umbraco.BasePages;
using umbraco.uicontrols;
using System.Web.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Umbraco.UI;

namespace ZenvaLix.Presentation.Web.Umbraco
{
    /// <summary>
    /// The UmbracoProtectedPage inherits umbraco ensured page so that page is authenticated by umbraco.
    /// </summary>
    public abstract class UmbracoProtectedPage : umbraco.BasePages.UmbracoEnsuredPage, IView
    {
        /// <summary>
        /// Each derived page must supply how its TabView is set up.
        /// </summary>
        public abstract void InitializeTabView(TabView tabView);

        protected override void OnInit(EventArgs e)
        {
            // Called both here and in OnLoad, so the script is registered by either phase.
            JavaScriptFactory.RegisterZenvaLixScript();
            base.OnInit(e);
        }

        public umbraco.BusinessLogic.User UmbracoUser
        {
            get { return CurrentUser; }
        }

        public void RefreshTree()
        {
            // Type and key match those used by ShowSpeechBubble and RefreshTreeNode, so only the
            // first of these registrations in a request reaches the page.
            ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                   JavaScriptFactory.CreateJavascript(new[] { JavaScriptFactory.ChildNodeAddedFunction() }));
        }

        protected virtual void EnsureOverwriteOldEntity<T>(T newEntity, Func<T> findOld, Action<T, T> overwriteIds) where T : class
        {
            // When findOld returns null nothing happens; otherwise both entities go to
            // overwriteIds with the new one first.
            T oldEntity = findOld();
            if (oldEntity != null)
                overwriteIds(newEntity, oldEntity);
        }

        /// <summary>
        /// References - http://our.umbraco.org/wiki/reference/umbracobasepage/showspeechbubble
        /// </summary>
        /// <param name="headerResourceName">Local resource key of the header</param>
        /// <param name="bodyResourceTemplate">Local resource key of the body format string</param>
        /// <param name="entityMessage">Value inserted into the body format string</param>
        protected void ShowSpeechBubble(string headerResourceName, string bodyResourceTemplate, string entityMessage)
        {
            // Shortcut that always uses the save icon and fills the body template with a single
            // value.
            ShowSpeechBubble(BasePage.speechBubbleIcon.save, headerResourceName, bodyResourceTemplate,
                             new[] {entityMessage});
        }

        protected void ShowSpeechBubble(BasePage.speechBubbleIcon icon, string headerResourceName,
                                        string bodyResourceTemplate, params string[] entityMessage)
        {
            // The header is a local resource read as is; the body is empty when no template key is
            // given, otherwise the resource is a format string, so "Saved {0}" with "Product A"
            // becomes "Saved Product A".
            string jsFunction = JavaScriptFactory.ShowSpeechBubbleFunction(icon,
                                                                           GetLocalResourceObject(headerResourceName).
                                                                               ToString(),
                                                                           string.IsNullOrEmpty(bodyResourceTemplate)
                                                                               ? string.Empty
                                                                               : string.Format(
                                                                                   GetLocalResourceObject(
                                                                                       bodyResourceTemplate).ToString(),
                                                                                   entityMessage));
            //BasePage cannot register its own script in Umbraco. We need to make our own ScriptBlock and call the BasePage Js function
            
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(new[] {jsFunction}));
        }

        protected void RefreshTreeNode(string newNodeText)
        {
            // newNodeText is not used; the same tree refresh call is emitted whatever it holds.
            string scriptToCall = JavaScriptFactory.CreateJavascript(new[] { JavaScriptFactory.RefreshTree() });

            //BasePage cannot register its own script in Umbraco. We need to make our own ScriptBlock and call the BasePage
            //Refreshout function
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", scriptToCall);
        }

        protected override void OnLoad(EventArgs e)
        {
            JavaScriptFactory.RegisterZenvaLixScript();
            base.OnLoad(e);
        }

        /// <summary>
        /// Presenter handlers attached through IView.Load end up on the page's own Load event.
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
            get { return base.IsPostBack; }
        }

        bool IView.IsValid
        {
            get { return base.IsValid; }
        }

        /// <summary>
        /// The service is resolved on every read, so each access asks for the current user again.
        /// </summary>
        ZenvaLix.EntitiesV2.User IView.User
        {
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ZenvaLix.Security.IUserService>().GetCurrentUser(); }
        }

        System.Web.UI.Control IView.LoadControl(string virtualPath)
        {
            return base.LoadControl(virtualPath);
        }
    }
}
