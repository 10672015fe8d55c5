/*
 * Base for the Zenvalix back-office trees. It sets the backend culture as each tree is built,
 * reads the numeric node id from NodeKey, looks up localized Admin texts and builds tree service
 * URLs for a given node key.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using umbraco.BusinessLogic;
using umbraco.cms.presentation.Trees;
using umbraco.uicontrols;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Menu;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Umbraco7.Logging;

namespace ZenvaLix.Umbraco7.Menu
{
    public abstract class UmbracoTree : BaseTree 
    {
        protected UmbracoTree(string application) : base(application)
        {
            // This runs in every derived tree's constructor, before any render method can use
            // localized text.
            ObjectFactory.Instance.Resolve<IBackendLocalizationService>().EnsureBackendCulture();
        }

        protected virtual int CurrentId
        {
            get
            {
                // Delegates to NodeHelper, which yields -1 when NodeKey has no numeric part after
                // '_'.
                return new NodeHelper().GetNodeId(NodeKey);
            }
        }

        internal virtual string GetLocalizedText(string key)
        {
            User user = User.GetCurrent();
            // The user's language has '_' replaced by '-', so "en_us" becomes "en-us" for
            // CreateSpecificCulture. Without a user or a language, the thread culture is used.
            CultureInfo cultureInfo = user != null && !string.IsNullOrWhiteSpace(user.Language)
                ? CultureInfo.CreateSpecificCulture(user.Language.Replace("_", "-"))
                : Thread.CurrentThread.CurrentCulture;
            object localizedText = HttpContext.GetGlobalResourceObject("Admin", key, cultureInfo);
            if (localizedText == null)
            {
                // A missing key throws rather than falling back, so every key requested must exist
                // in the "Admin" resources.
                throw new Exception(string.Format("Could not find key: {0}",key));
            }
            return localizedText.ToString();
        }

        internal string GetVersionSafeTreeServiceUrl(string nodeKey)
        {
            // The service is built with id -1, this tree's alias and dialog settings, an empty
            // string and the given node key. Its TreeUrlGenerator view then supplies the URL.
            var treeService = new TreeService(-1,
                                              TreeAlias,
                                              this.ShowContextMenu,
                                              this.IsDialog,
                                              this.DialogMode,
                                              "",
                                              nodeKey);

            return ((TreeUrlGenerator)treeService).GetServiceUrl();
        }
    }
}
