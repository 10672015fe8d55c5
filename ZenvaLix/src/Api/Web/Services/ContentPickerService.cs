/*
 * Exposes two parallel trees, one for images and one for content, through four ServiceStack routes
 * that return either a root node or the children of a node. The constructor resolves a tree
 * service and a node converter for each tree by name from the object factory. Each handler asks
 * its tree's service for tree content and passes every result through the matching converter to
 * get the serializable NodeItem shape. Image requests use only the image pair, and content
 * requests use only the content pair.
 */
using System.Collections.Generic;
using System.Linq;
using ServiceStack.ServiceHost;
using ZenvaLix.Api.Web.DataTransferObjects;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Tree;

namespace ZenvaLix.Api.Web.Services
{

    /// <summary>
    /// Empty request DTO; the route alone selects the image tree's root handler.
    /// </summary>
    [Route("/Content/Image/RootNode")]
    public class ImageRootNode:IReturn<NodeItem>
    {
    }
    [Route("/Content/Content/RootNode")]
    public class ContentRootNode : IReturn<NodeItem>
    {
    }
    /// <summary>
    /// Both path segments bind to the properties of the same name and are passed unchanged to
    /// GetChildren.
    /// </summary>
    [Route("/Content/Image/Children/{NodeType}/{NodeId}")]
    public class ImageChildren:IReturn<List<NodeItem>>
    {
        public string NodeType { get; set; }
        public string NodeId { get; set; }
    }

    [Route("/Content/Content/Children/{NodeType}/{NodeId}")]
    public class ContentChildren:IReturn<List<NodeItem>>
    {
        public string NodeType { get; set; }
        public string NodeId { get; set; }
    }

    public class ContentPickerService : ServiceStack.ServiceInterface.Service, IPelbeRenService
    {
        private readonly ITreeContentService _TreeContentService;
        private readonly ITreeContentService _TreeImageService;
        private readonly ITreeNodeContentToTreeNodeConverter _TreeImageNodeConverter;
        private readonly ITreeNodeContentToTreeNodeConverter _TreeContentNodeConverter;

        /// <summary>
        /// Keeps the pairs apart: the image picker service goes with the image node converter, and
        /// the content picker service goes with the content node converter.
        /// </summary>
        public ContentPickerService()
        {
            _TreeContentService = ObjectFactory.Instance.Resolve<ITreeContentService>("TreeServiceContentPicker");
            _TreeImageService = ObjectFactory.Instance.Resolve<ITreeContentService>("TreeServiceImagePicker");
            _TreeContentNodeConverter = ObjectFactory.Instance.Resolve<ITreeNodeContentToTreeNodeConverter>("TreeServiceContentNodeConverter");
            _TreeImageNodeConverter = ObjectFactory.Instance.Resolve<ITreeNodeContentToTreeNodeConverter>("TreeServiceImageNodeConverter");
            
        }

        public NodeItem Get(ImageRootNode request)
        {
            ITreeNodeContent root = _TreeImageService.GetRoot();
            return _TreeImageNodeConverter.Convert(root);
        }

        public NodeItem Get(ContentRootNode request)
        {
            ITreeNodeContent root = _TreeContentService.GetRoot();
            return _TreeContentNodeConverter.Convert(root);
        }

        public List<NodeItem> Get(ImageChildren request)
        {
            IList<ITreeNodeContent> children = _TreeImageService.GetChildren(request.NodeType, request.NodeId);
            // Produces one NodeItem per child, in the order GetChildren returned them; an empty
            // child list gives an empty list.
            List<NodeItem> nodes = children.Select(_TreeImageNodeConverter.Convert).ToList();

            return nodes;
        }

        public List<NodeItem> Get(ContentChildren  request)
        {            
            IList<ITreeNodeContent> children = _TreeContentService.GetChildren(request.NodeType, request.NodeId);
            List<NodeItem> nodes = children.Select(_TreeContentNodeConverter.Convert).ToList();

            return nodes;
        }
    }
}
