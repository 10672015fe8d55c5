/*
 * Serves the navigation tree over HTTP. RootNode returns the top node, and Children returns the
 * nodes under one node, identified by its type and id. Both read content from the injected content
 * service and convert each item to a NodeItem through the injected converter. The service holds no
 * other state.
 */
using System.Collections.Generic;
using System.Linq;
using ServiceStack.ServiceInterface;
using ServiceStack.ServiceHost;
using ZenvaLix.Api.Web.DataTransferObjects;
using ZenvaLix.Tree;

namespace ZenvaLix.Api.Web.Services.Tree
{
    [Route("/Tree/RootNode")]
    public class RootNode : IReturn<NodeItem>
    {
        
    }

    /// <summary>
    /// NodeType and NodeId are filled from the path, so /Tree/Children/x/5 gives NodeType "x" and
    /// NodeId 5.
    /// </summary>
    [Route("/Tree/Children/{NodeType}/{NodeId}")]
    public class Children : IReturn<List<NodeItem>>
    {
        public string NodeType { get; set; }
        public int NodeId { get; set; }
    }

    public class TreeNodeService : Service, IPelbeRenService
    {
        private readonly ITreeContentService _TreeContentService;
        private readonly ITreeNodeContentToTreeNodeConverter _Converter;

        public TreeNodeService(ITreeContentService treeContentService, ITreeNodeContentToTreeNodeConverter converter)
        {
            _TreeContentService = treeContentService;
            _Converter = converter;
        }

        public NodeItem Get(RootNode request)
        {
            ITreeNodeContent treeNode = _TreeContentService.GetRoot();
            return _Converter.Convert(treeNode);
        }

        public List<NodeItem> Get(Children request)
        {
            var childrenContent = _TreeContentService.GetChildren(request.NodeType, request.NodeId);
            // Children keep the order in which the content service yields them.
            return childrenContent.Select(_Converter.Convert).ToList();
        }

    }

}
