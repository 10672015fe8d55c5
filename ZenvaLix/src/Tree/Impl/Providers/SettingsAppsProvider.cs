/*
 * Adds one "settingsApps" folder node, flagged as having children. Its label is localized in the
 * culture read once when the provider is built.
 */
using System.Collections.Generic;
using System.Globalization;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
	/// <summary>
	/// Adds the apps folder under settings; its children come from providers that support
	/// "settingsApps".
	/// </summary>
	public class SettingsAppsProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
	{
		private CultureInfo _userCulture;

		public SettingsAppsProvider(IUserService userService)
		{
			_userCulture = userService.GetCurrentUserCulture();
		}

		public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
		{
			// Unlike Supports, this method does not check nodeType or id, so any type yields this
			// node.
			return new List<ITreeNodeContent>
			{
				new TreeNodeContent("settingsApps", -1)
				{
					Name = GetLocalizedResourceText("settings_apps", _userCulture),
					HasChildren = true,
                    Icon = "appsIcon.png"
				}
			};
		}

		public bool Supports(string nodeType)
		{
			return nodeType == "settings";
		}
	}
}
