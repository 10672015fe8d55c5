/*
 * Supplies one leaf under "settingsApps": a node with id -1 that opens the install-app page,
 * labelled in the culture read at construction. It shares the trigger type, the node type and the
 * id with the installed-apps provider, and the two differ only in label, icon and action.
 */
using System.Collections.Generic;
using System.Globalization;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
	public class SettingsAppsInstallerProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
	{
		private CultureInfo _userCulture;

		public SettingsAppsInstallerProvider(IUserService userService)
		{
			_userCulture = userService.GetCurrentUserCulture();
		}

		/// <summary>
		/// The nodeType and id arguments are ignored, so each call builds the same single node.
		/// </summary>
		public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
		{
			return new List<ITreeNodeContent>
			{
				new TreeNodeContent("settingsAppsInstall", -1)
				{
					Name = GetLocalizedResourceText("install_app", _userCulture),
					HasChildren = false,
					Icon = "application_side_expand.png",
					Action = "/Settings/Apps/InstallAppPage.aspx"
				}
			};
		}

		public bool Supports(string nodeType)
		{
			return nodeType == "settingsApps";
		}
	}
}
