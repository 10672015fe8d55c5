/*
 * Base for the section's trees. Each construction resolves IBackendLocalizationService and ensures
 * the back-office culture, and the base supplies the current node id, localized admin text and the
 * tree service URL.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Pages;
using umbraco.BusinessLogic;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu
{
	public abstract class UmbracoTree : BaseTree
	{
		protected UmbracoTree(string application)
			: base(application)
		{
            var backendLocalizationService = ObjectFactory.Instance.Resolve<IBackendLocalizationService>();
            backendLocalizationService.EnsureBackendCulture();
		}

		protected virtual int CurrentId
		{
			get { return new NodeHelper().GetNodeId(this.NodeKey); }
		}

		internal virtual string GetLocalizedText(string key)
		{
			var user = User.GetCurrent();

			// Prefers the current user's language, turning underscores into hyphens ("da_DK"
			// becomes "da-DK") for CreateSpecificCulture; otherwise it uses the thread's current
			// culture.
			var language = (user != null && !string.IsNullOrWhiteSpace(user.Language))
				? CultureInfo.CreateSpecificCulture(user.Language.Replace("_", "-"))
				: Thread.CurrentThread.CurrentCulture;

			object localizedText = HttpContext.GetGlobalResourceObject("Admin", key, language);

			// A missing resource key throws instead of returning null or the key itself.
			if (localizedText == null)
			{
				throw new Exception(string.Format("Could not find key: {0}", key));
			}

			return localizedText.ToString();
		}

		internal string GetVersionSafeTreeServiceUrl(string nodeKey)
		{
			TreeService treeService = new TreeService(-1, TreeAlias, ShowContextMenu, IsDialog, DialogMode, "", nodeKey);
			return ((umbraco.uicontrols.TreeUrlGenerator)treeService).GetServiceUrl();
		}
	}
}
