/*
 * Answers only for the "catalog" node type. It returns a one-element list holding a leaf search
 * node, whose label is localized with the current user's culture on each call.
 */
using System.Collections.Generic;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
	/// <summary>
	/// Adds a single catalog search entry under the "catalog" node.
	/// </summary>
	internal class CatalogSearchNodeProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
	{
		private readonly IUserService _userService;

		public CatalogSearchNodeProvider(IUserService userService)
		{
			_userService = userService;
		}

		public bool Supports(string nodeType)
		{
			return nodeType == "catalog";
		}

		public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
		{
			if (nodeType == "catalog")
			{
				return BuildCatalogSearchItem();
			}

			// Any type other than "catalog", the only one Supports accepts, throws.
			throw new System.NotSupportedException(nodeType);
		}

		private IList<ITreeNodeContent> BuildCatalogSearchItem()
		{
			return new List<ITreeNodeContent> { BuildCatalogSearchNode() };
		}

		private TreeNodeContent BuildCatalogSearchNode()
		{
			// The fixed id -1 is used rather than a record id, and HasChildren false marks the
			// entry as having no children.
			return new TreeNodeContent("catalogSearch", -1)
			{
				Name = GetLocalizedResourceText("search", _userService.GetCurrentUserCulture()),
				Icon = "settingsScript.gif",
				HasChildren = false
			};
		}
	}
}
