/*
 * Serves the tree endpoints for the root-node and children requests. It loads node content from
 * the tree content service and maps each node through the injected converter into NodeItem
 * results.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Tree;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ServiceStack.ServiceInterface;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Nodes
{
    [IsAuthenticated]
    public class TreeNodeService : Service, IWebService
    {
        private readonly ITreeContentService _TreeContentService;
        private readonly ITreeNodeContentToTreeNodeConverter _Converter;

        public TreeNodeService(ITreeContentService treeContentService, ITreeNodeContentToTreeNodeConverter converter)
        {
            _TreeContentService = treeContentService;
            _Converter = converter;
        }

        /// <summary>
        /// ServiceStack routes a request to the Get overload whose parameter matches its request
        /// type.
        /// </summary>
        public NodeItem Get(RootNode request)
        {
            var treeNodeContent = _TreeContentService.GetRoot();
            return _Converter.Convert(treeNodeContent);
        }

        public List<NodeItem> Get(Children request)
        {
            // The content service takes ids as strings, so the integer route id is converted here.
            var children = _TreeContentService.GetChildren(request.NodeType, request.NodeId.ToString());
            return children.Select(_Converter.Convert).ToList();
        }
    }
}
