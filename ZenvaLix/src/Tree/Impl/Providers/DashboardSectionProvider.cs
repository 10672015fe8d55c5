/*
 * Supplies one fixed child under "root": a "dashboard" leaf with id -6 that opens the dashboard
 * page. Its name is localized for the current user's culture. Any other node type throws
 * NotSupportedException.
 */
using System.Collections.Generic;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
	public class DashboardSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
	{
		[Mandatory]
		public IUserService UserService { get; set; }

		public virtual IList<ITreeNodeContent> GetChildren(string nodeType, string id)
		{
			if (nodeType == "root")
			{
				return BuildDashboardRootNode();
			}

			throw new System.NotSupportedException(nodeType);
		}

		public virtual bool Supports(string nodeType)
		{
			return nodeType == "root";
		}

		protected virtual IList<ITreeNodeContent> BuildDashboardRootNode()
		{
			// The culture is read on every call here, unlike the settings-apps providers, which
			// read it once in their constructors.
			var culture = UserService.GetCurrentUserCulture();
			return new List<ITreeNodeContent>
			{
				new TreeNodeContent("dashboard", -6)
				{
					Name = GetLocalizedResourceText("menu_dashboard_root", culture),
					Icon = "application_view_tile.png",
					Action = "/Vue/dashboard.html",
					HasChildren = false
				}
			};
		}
	}
}
