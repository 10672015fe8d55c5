/*
 * Serves a content picker's tree to signed-in users without response caching. For the request's
 * ServiceType it looks up a tree node service, then returns either that service's root item or the
 * children of one node.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Api.Services.Nodes;
using ServiceStack.ServiceInterface;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Content
{
	[NoCache]
	[IsAuthenticated]
	public class ContentPickerService : Service, IWebService
	{
		private readonly ITreeNodeServiceProvider _treeNodeServiceProvider;

		public ContentPickerService()
		{
			// The provider is taken from the container once per service instance rather than
			// through the constructor.
			_treeNodeServiceProvider = ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>();
		}

		public NodeItem Get(ContentRoot request)
		{
			var service = _treeNodeServiceProvider.GetTreeNodeService(request.ServiceType);

			var nodeItem = service.RootItem();

			return nodeItem;
		}

		public List<NodeItem> Get(ContentChildren request)
		{
			var service = _treeNodeServiceProvider.GetTreeNodeService(request.ServiceType);

			// The children are materialised in the order the tree service yields them.
			var nodeItems = service.Children(request.NodeType, request.NodeId).ToList();

			return nodeItems;
		}
	}
}
