/*
 * Supplies tree children for two parent types. Under "root" it adds one analytics node, but only
 * when the security service reports analytics access to some product catalog group. Under
 * "analytics" it returns a Products node and an Orders node. The root label is localized with the
 * current user's culture, read on each call, while the two child labels are constant.
 */
using System.Collections.Generic;
using ZenvaLix.Security;
using ZenvaLix.Security.Analytics;

namespace ZenvaLix.Tree.Impl.Providers
{
	/// <summary>
	/// Adds the analytics section under root and its two fixed children.
	/// </summary>
	internal class AnalyticsSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
	{
		private readonly IUserService _userService;
		private readonly ISecurityService _securityService;

		public AnalyticsSectionProvider(IUserService userService, ISecurityService securityService)
		{
			_userService = userService;
			_securityService = securityService;
		}

		public bool Supports(string nodeType)
		{
			// This must match the cases in GetChildren, because a type accepted here but missing
			// there throws NotSupportedException.
			return nodeType == "root" || nodeType == "analytics";
		}

		public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
		{
			switch (nodeType)
			{
				case "root":
					return BuildAnalyticsRootNode();
				case "analytics":
					return BuildAnalyticsChildren();
				default:
					throw new System.NotSupportedException(nodeType);
			}
		}

		private IList<ITreeNodeContent> BuildAnalyticsRootNode()
		{
			// Users with no analytics access to any catalog group get no analytics node at all.
			if (!_securityService.UserCanAccessAnalyticsForAnyProductCatalogGroup())
			{
				// An empty list, not null, is returned, so callers can still enumerate the result.
				return new List<ITreeNodeContent>();
			}

			var culture = _userService.GetCurrentUserCulture();
			return new List<ITreeNodeContent>
			{
				new TreeNodeContent("analytics", -4)
				{
					Name = GetLocalizedResourceText("menu_analytics_root", culture),
					Icon = "chart-up-color.png"
				}
			};
		}

		private IList<ITreeNodeContent> BuildAnalyticsChildren()
		{
			// Products comes before Orders because the list keeps the order in which the nodes are
			// built.
			return new List<ITreeNodeContent>
			{
				BuildProductAnalyticsNode(),
				BuildOrdersAnalyticsNode()
			};
		}

		private static TreeNodeContent BuildOrdersAnalyticsNode()
		{
			// The label is fixed English, unlike the localized root label.
			return new TreeNodeContent("orderanalytics", -2)
			{
				Name = "Orders",
				Icon = "documents-stack.png",
				HasChildren = false
			};
		}

		private static TreeNodeContent BuildProductAnalyticsNode()
		{
			return new TreeNodeContent("productanalytics", -1)
			{
				Name = "Products",
				Icon = "box.png",
				HasChildren = false
			};
		}

	}
}
