/*
 * Answers content lookups for signed-in users without caching: an image URL for a node, and node
 * items for a set of pre-selected ids. The ids are split out of a comma list and resolved through
 * the tree nodes list provider factory for the given node types. Each result is reduced to its id,
 * icon, node type and name.
 */
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure;
using ZenvaLix.Tree;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using System.Collections.Generic;
using System.Linq;
using ServiceStack.ServiceInterface;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Content
{
	[IsAuthenticated]
	[NoCache]
	public class ContentService : Service, IWebService
	{
		private readonly ITreeNodesListProviderFactory _treeNodesListProviderFactory;

		public ContentService(ITreeNodesListProviderFactory treeNodesListProviderFactory)
		{
			_treeNodesListProviderFactory = treeNodesListProviderFactory;
		}

		public string Get(ImageUrl request)
		{
			IImageService imageService = ObjectFactory.Instance.Resolve<IImageService>();

			return imageService.GetImage(request.NodeId).Url;
		}

		public IList<NodeItem> Post(Nodes request)
		{
			// An empty string or the literal "[]" means nothing is selected, so no lookup is made.
			if (string.IsNullOrEmpty(request.PreSelectedValues) || request.PreSelectedValues == "[]")
				return new List<NodeItem>();
			// Without node types there is nothing to resolve the ids against, so the result is
			// again an empty list.
			if (request.NodeTypes == null)
				return new List<NodeItem>();
			// For example "12,,34" becomes ["12", "34"], because empty entries are dropped.
			var selectedValues = request.PreSelectedValues.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			var nodes = _treeNodesListProviderFactory.GetNodes(request.NodeTypes, selectedValues);
			return nodes.Select(ConvertFromTreeNodeContent).ToList();
		}

		private NodeItem ConvertFromTreeNodeContent(ITreeNodeContent treeNodeContent)
		{
			return new NodeItem
					{
						Id = treeNodeContent.ItemId,
						Icon = treeNodeContent.Icon,
						NodeType = treeNodeContent.NodeType,
						Name = treeNodeContent.Name
					};
		}
	}
}
