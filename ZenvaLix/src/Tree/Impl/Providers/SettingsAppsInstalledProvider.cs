/*
 * Supplies one leaf under "settingsApps": a node with id -1 that opens the installed-apps page.
 * Its name is localized in the user's culture as read when the provider was built.
 */
using System.Collections.Generic;
using System.Globalization;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
	public class SettingsAppsInstalledProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
	{
		/// <summary>
		/// Set once in the constructor, so the label keeps that culture for this instance's
		/// lifetime.
		/// </summary>
		private CultureInfo _userCulture;

		public SettingsAppsInstalledProvider(IUserService userService)
		{
			_userCulture = userService.GetCurrentUserCulture();
		}

		public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
		{
			// The nodeType and id arguments are ignored, so every call returns the same single
			// node.
			return new List<ITreeNodeContent>
			{
				new TreeNodeContent("settingsAppsInstall", -1)
				{
					Name = GetLocalizedResourceText("installed_apps", _userCulture),
					HasChildren = false,
					Icon = "application_view_tile.png",
					Action = "/Settings/Apps/InstalledAppsPage.aspx"
				}
			};
		}

		public bool Supports(string nodeType)
		{
			return nodeType == "settingsApps";
		}
	}
}
